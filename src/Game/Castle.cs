/*
 * A player's base. Each frame it regenerates, shoots when it attacks, and fills its training bar:
 * pressTime grows at (1 + extra speed) x handicap up to training_totalTime, where the extra speed
 * grows with game time, and currentOrder counts the markers reached (8 over the whole bar).
 * TrainUnit looks up what the marker of that order stands for and trains the unit, within the
 * capacity that standing towers raise, or casts the spell. A computer castle picks a random
 * available order and trains it once the bar reaches it.
 */
namespace Game {
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections.Generic;
	using Base;

	public class Castle : Target {
		[HideInInspector]
		public int playerNum;
		[HideInInspector]
		public bool playerControlled;
		[HideInInspector]
		public bool attacks = true;
		[HideInInspector]
		public bool autoSpawns;
		[HideInInspector]
		public bool[] availableActions;
		[HideInInspector]
		public List<Tower> towers = new List<Tower>();
		[HideInInspector]
		public float handicap = 1;
		[HideInInspector]
		public int unitCount;
		[HideInInspector]
		public Vector2 spawnPosition;
		[HideInInspector]
		public float pressTime;
		[HideInInspector]
		public int currentOrder;

		private int nextOrder;

		protected override void Awake() {
			castle = this;
			audioSource = LevelLogic.instance.castleAudioSource;

			health = LevelConfig.castle_health;
			maxHealth = LevelConfig.castle_health;
			attackDamage = LevelConfig.castle_attackDamage;
			attackRate = LevelConfig.castle_attackRate;
			attackDistance = LevelConfig.castle_attackDistance;
			attackBlast = LevelConfig.castle_attackBlast;
			attacksAir = true;
			attacksGround = true;

			SetPosY(LevelConfig.castle_offset.y);

			base.Awake();
		}

		public int Capacity() {
			int capacity = LevelConfig.units_capacityStart;
			foreach (Tower tower in towers) {
				if (tower.health > 0) {
					capacity += LevelConfig.units_capacityTower;
				}
			}
			return capacity;
		}

		public float ExtraSpeed() {
			return Mathf.Min(LevelLogic.instance.gameTime * LevelConfig.bonus_speedFactor, LevelConfig.bonus_speedMax);
		}

		void Update() {
			spawnPosition = new Vector2(transform.position.x, 0);

			if (health <= 0) {
				return;
			}

			Defend(LevelConfig.castle_regeneration, attacks);

			pressTime = Mathf.Min(pressTime + Time.deltaTime * (1 + ExtraSpeed()) * handicap, LevelConfig.training_totalTime);
			currentOrder = Mathf.FloorToInt(pressTime / LevelConfig.training_totalTime * 8);

			Text unitCountLabel = playerNum == 1 ? LevelLogic.instance.unitCountLabel1 : LevelLogic.instance.unitCountLabel2;
			Text timeExtraSpeedLabel = playerNum == 1 ? LevelLogic.instance.timeExtraSpeedLabel1 : LevelLogic.instance.timeExtraSpeedLabel2;
			unitCountLabel.text = unitCount + "/" + Capacity();
			timeExtraSpeedLabel.text = "+" + Mathf.RoundToInt(ExtraSpeed() * 100) + "%";

			if (autoSpawns) {
				if (nextOrder == 0) {
					nextOrder = RandomAvailableOrder();
				}
				if (nextOrder > 0 && currentOrder >= nextOrder) {
					TrainUnit(nextOrder, true);
					nextOrder = 0;
				}
			}
		}

		/// <summary>
		/// A random order among availableActions, or 0 when none is available.
		/// </summary>
		public int RandomAvailableOrder() {
			List<int> orders = new List<int>();
			for (int i = 0; i < availableActions.Length; i++) {
				if (availableActions[i]) {
					orders.Add(i + 1);
				}
			}
			return orders.Count == 0 ? 0 : orders[Random.Range(0, orders.Count)];
		}

		public void TrainUnit(int order, bool resetBar) {
			UnitMarker marker = LevelLogic.instance.unitMarkers.Find(m => m.order == order);

			if (marker.spellType == SpellType.Boost) {
				CastBoost();
			} else if (marker.spellType == SpellType.Storm) {
				CastStorm();
			} else if (unitCount + UnitCost(marker.unitType) <= Capacity()) {
				Unit unit = SpawnUnit(marker.unitType);
				unitCount += unit.unitCost;
			} else {
				return;
			}

			if (resetBar) {
				pressTime = 0;
				currentOrder = 0;
			}
		}

		int UnitCost(UnitType unitType) {
			switch (unitType) {
				case UnitType.Archer: return LevelConfig.archer_unitCost;
				case UnitType.Heal: return LevelConfig.heal_unitCost;
				case UnitType.Mace: return LevelConfig.mace_unitCost;
				case UnitType.Dragon: return LevelConfig.dragon_unitCost;
				default: return LevelConfig.sword_unitCost;
			}
		}

		Unit SpawnUnit(UnitType unitType) {
			switch (unitType) {
				case UnitType.Archer: return UnitsLogic.instance.GetArcher(this);
				case UnitType.Heal: return UnitsLogic.instance.GetHeal(this);
				case UnitType.Mace: return UnitsLogic.instance.GetMace(this);
				case UnitType.Dragon: return UnitsLogic.instance.GetDragon(this);
				default: return UnitsLogic.instance.GetSword(this);
			}
		}

		/// <summary>
		/// Own living units move and attack faster for boost_time.
		/// </summary>
		void CastBoost() {
			ShowEffect(LevelLogic.instance.spellBoostPrefab, transform.position);
			foreach (Target t in LevelLogic.instance.targets) {
				Unit unit = t as Unit;
				if (unit != null && unit.castle == this && unit.health > 0) {
					unit.boost = LevelConfig.boost_time;
					if (unit.speedEffect == null) {
						unit.speedEffect = Instantiate(LevelLogic.instance.boostEffectPrefab);
						unit.speedEffect.transform.parent = unit.transform;
						unit.speedEffect.transform.localPosition = Vector3.zero;
					}
				}
			}
		}

		/// <summary>
		/// Enemy living units lose storm_percent of their maximum health.
		/// </summary>
		void CastStorm() {
			ShowEffect(LevelLogic.instance.spellStormPrefab, transform.position);
			foreach (Target t in LevelLogic.instance.targets.ToArray()) {
				Unit unit = t as Unit;
				if (unit != null && unit.castle != this && unit.health > 0) {
					unit.TakeDamage(unit.maxHealth * LevelConfig.storm_percent);
					if (unit.stormEffect == null) {
						unit.stormEffect = Instantiate(LevelLogic.instance.stormEffectPrefab);
						unit.stormEffect.transform.parent = unit.transform;
						unit.stormEffect.transform.localPosition = Vector3.zero;
					}
				}
			}
		}
	}
}
