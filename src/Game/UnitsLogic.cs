/*
 * Owns the object pools for units and their projectiles. Each Get method takes the first pooled
 * object if there is one and reactivates it; otherwise it instantiates the prefab under this
 * object. Either way, SetCastle or SetTarget then reinitialises the object. Each Pool method
 * stores the object, stops its coroutines and deactivates it; for units it is reached from the
 * unit's own Pool override. Units leave LevelLogic.instance.targets when pooled and rejoin it when
 * reused, while projectiles never touch that list.
 */
namespace Game {
	using UnityEngine;
	using System.Collections.Generic;
	using Base;

	public class UnitsLogic : BaseMonoBehaviour {
		
		#region INSTANCE
		/// <summary>
		/// Assigned in Awake. Units reach the pools through this field when they attack or die, so
		/// this object must already exist at that point.
		/// </summary>
		public static UnitsLogic instance = null;
		#endregion

		#region PREFABS
		public GameObject unitSwordPrefab;
		public GameObject unitArcherPrefab;
		public GameObject unitHealPrefab;
		public GameObject unitMacePrefab;
		public GameObject unitDragonPrefab;
		public GameObject arrowPrefab;
		public GameObject fireBallPrefab;
		public GameObject lifeForcePrefab;
		public GameObject meleePrefab;
		#endregion

		#region POOLING

		/// <summary>
		/// One free list per unit type. An object sits here only between its Pool call and the next
		/// Get.
		/// </summary>
		private List<Sword> swords = new List<Sword>();
		private List<Archer> archers = new List<Archer>();
		private List<Heal> heals = new List<Heal>();
		private List<Mace> maces = new List<Mace>();
		private List<Dragon> dragons = new List<Dragon>();

		/// <summary>
		/// Projectile pools, filled by the Pool methods in the spells region below.
		/// </summary>
		private List<Melee> melee = new List<Melee>();
		private List<Arrow> arrows = new List<Arrow>();
		private List<FireBall> fireBalls = new List<FireBall>();
		private List<LifeForce> lifeForces = new List<LifeForce>();
		#endregion

		void Awake() {
			instance = this;
		}

		#region UNITS
		public Sword GetSword(Castle castle) {
			Sword sword;
			if (swords.Count > 0) {
				// A reused sword is still inactive and off the target list, so both are undone
				// before SetCastle resets it.
				sword = swords[0];
				swords.Remove(sword);
				sword.gameObject.SetActive(true);

				
				LevelLogic.instance.targets.Add(sword);
			} else {
				// A new sword is parented under this object, as reused ones already are.
				sword = Instantiate(unitSwordPrefab).GetComponent<Sword>();
				sword.transform.parent = gameObject.transform;
			}
			// SetCastle runs on both paths, restoring health, owner, facing and spawn position.
			sword.SetCastle(castle);
			return sword;
		}

		public void PoolSword(Sword s) {
			swords.Add(s);
			
			// While inactive, the sword no longer counts among LevelLogic's targets.
			LevelLogic.instance.targets.Remove(s);

			s.StopAllCoroutines();
			s.gameObject.SetActive(false);
		}
		public Archer GetArcher(Castle castle) {
			Archer archer;
			if (archers.Count > 0) {
				archer = archers[0];
				archers.Remove(archer);
				archer.gameObject.SetActive(true);
				
				// Only reused archers are added to the target list here; the new-instance path
				// adds nothing.
				LevelLogic.instance.targets.Add(archer);
			} else {
				archer = Instantiate(unitArcherPrefab).GetComponent<Archer>();
				archer.transform.parent = gameObject.transform;
			}
			// The castle sets owner, direction, animator controller and spawn point.
			archer.SetCastle(castle);
			return archer;
		}

		public void PoolArcher(Archer a) {
			archers.Add(a);

			LevelLogic.instance.targets.Remove(a);

			a.StopAllCoroutines();
			a.gameObject.SetActive(false);
		}

		public Heal GetHeal(Castle castle) {
			Heal heal;
			if (heals.Count > 0) {
				heal = heals[0];
				heals.Remove(heal);
				heal.gameObject.SetActive(true);
				
				// Reused healers rejoin the target list, which makes them selectable again
				// wherever that list is read.
				LevelLogic.instance.targets.Add(heal);
			} else {
				heal = Instantiate(unitHealPrefab).GetComponent<Heal>();
				heal.transform.parent = gameObject.transform;
			}
			heal.SetCastle(castle);
			return heal;
		}

		public void PoolHeal(Heal h) {
			heals.Add(h);
			
			// Removing the healer from targets keeps the pooled, inactive healer out of that list
			// until GetHeal reuses it.
			LevelLogic.instance.targets.Remove(h);

			h.StopAllCoroutines();
			h.gameObject.SetActive(false);
		}

		public Mace GetMace(Castle castle) {
			Mace mace;
			if (maces.Count > 0) {
				mace = maces[0];
				maces.Remove(mace);
				mace.gameObject.SetActive(true);
				
				// A reused mace rejoins targets before SetCastle restores its health.
				LevelLogic.instance.targets.Add(mace);
			} else {
				mace = Instantiate(unitMacePrefab).GetComponent<Mace>();
				mace.transform.parent = gameObject.transform;
			}
			mace.SetCastle(castle);
			return mace;
		}

		public void PoolMace(Mace m) {
			maces.Add(m);
			
			LevelLogic.instance.targets.Remove(m);

			m.StopAllCoroutines();
			m.gameObject.SetActive(false);
		}

		/// <summary>
		/// Dragons follow the same reuse path; their flies flag, set in Awake, survives pooling.
		/// </summary>
		public Dragon GetDragon(Castle castle) {
			Dragon dragon;
			if (dragons.Count > 0) {
				dragon = dragons[0];
				dragons.Remove(dragon);
				dragon.gameObject.SetActive(true);
				
				LevelLogic.instance.targets.Add(dragon);
			} else {
				dragon = Instantiate(unitDragonPrefab).GetComponent<Dragon>();
				dragon.transform.parent = gameObject.transform;
			}
			dragon.SetCastle(castle);
			return dragon;
		}

		public void PoolDragon(Dragon d) {
			dragons.Add(d);
			
			// The dragon leaves the target list while inactive.
			LevelLogic.instance.targets.Remove(d);

			d.StopAllCoroutines();
			d.gameObject.SetActive(false);
		}
		#endregion

		#region SPELLS

		/// <summary>
		/// SetTarget aims the arrow from parent to final. The caller fills in damage and blast
		/// afterwards, as Archer does.
		/// </summary>
		public Arrow GetArrow(Target parent, Target final) {
			Arrow arrow;
			if (arrows.Count > 0) {
				arrow = arrows[0];
				arrows.Remove(arrow);
				arrow.gameObject.SetActive(true); 
			} else {
				arrow = Instantiate(arrowPrefab).GetComponent<Arrow>();
				arrow.transform.parent = gameObject.transform;
			}
			arrow.SetTarget(parent, final);
			return arrow;
		}

		public void PoolArrow(Arrow a) {
			// The arrow is stored for reuse and deactivated, with no change to the target list.
			arrows.Add(a);
			a.StopAllCoroutines();
			a.gameObject.SetActive(false);
		}

		/// <summary>
		/// Heal requests these with the ally to treat as final.
		/// </summary>
		public LifeForce GetLifeForce(Target parent, Target final) {
			LifeForce lifeForce;
			if (lifeForces.Count > 0) {
				lifeForce = lifeForces[0];
				lifeForces.Remove(lifeForce);
				lifeForce.gameObject.SetActive(true); 
			} else {
				lifeForce = Instantiate(lifeForcePrefab).GetComponent<LifeForce>();
				lifeForce.transform.parent = gameObject.transform;
			}
			lifeForce.SetTarget(parent, final);
			return lifeForce;
		}

		public void PoolLifeForce(LifeForce l) {
			lifeForces.Add(l);
			l.StopAllCoroutines();
			l.gameObject.SetActive(false);
		}

		/// <summary>
		/// A single pool serves both Sword and Mace hits.
		/// </summary>
		public Melee GetMelee(Target parent, Target final) {
			Melee meleeUnit;
			if (melee.Count > 0) {
				meleeUnit = melee[0];
				melee.Remove(meleeUnit);
				meleeUnit.gameObject.SetActive(true); 
			} else {
				meleeUnit = Instantiate(meleePrefab).GetComponent<Melee>();
				meleeUnit.transform.parent = gameObject.transform;
			}
			meleeUnit.SetTarget(parent, final);
			return meleeUnit;
		}

		public void PoolMelee(Melee m) {
			melee.Add(m);
			m.StopAllCoroutines();
			m.gameObject.SetActive(false);
		}

		/// <summary>
		/// Dragon requests these, then sets damage and blast on the returned fireball.
		/// </summary>
		public FireBall GetFireBall(Target parent, Target final) {
			FireBall fire;
			if (fireBalls.Count > 0) {
				fire = fireBalls[0];
				fireBalls.Remove(fire);
				fire.gameObject.SetActive(true); 
			} else {
				fire = Instantiate(fireBallPrefab).GetComponent<FireBall>();
				fire.transform.parent = gameObject.transform;
			}
			fire.SetTarget(parent, final);
			return fire;
		}

		public void PoolFireBall(FireBall f) {
			// The fireball is kept for the next GetFireBall, with its coroutines stopped.
			fireBalls.Add(f);
			f.StopAllCoroutines();
			f.gameObject.SetActive(false);
		}
		#endregion

	}
}
