/*
 * Base for every fighter. SetCastle resets a new or pooled unit for its owner. Update ticks down
 * boost and cooldown, calls the subclass TakeAction and clamps x to the map. Once health reaches
 * zero, Update returns unitCost to the castle count, spawns a death effect and calls Pool, which
 * each subclass extends to hand itself back to UnitsLogic.
 */
namespace Game {
	using UnityEngine;
	using Base;

	public abstract class Unit : Target {

		public RuntimeAnimatorController player1Controller;
		public RuntimeAnimatorController player2Controller;

		[HideInInspector]
		public UnitType unitType;
		protected Animator animator;
		protected SpriteRenderer spriteRenderer;
		protected MiniMapUnit miniMapUnit;

		protected bool goRight;
		[HideInInspector]
		public bool moves = true;
		protected float moveSpeed;
		[HideInInspector]
		public float boost = 0;
		[HideInInspector]
		public int unitCost;

		[HideInInspector]
		public GameObject stormEffect;
		[HideInInspector]
		public GameObject speedEffect;

		/// <summary>
		/// An active boost adds boost_percent of the frame: a delta of 0.02 with a percent of 0.5
		/// gives 0.03.
		/// </summary>
		protected virtual float BuffedDeltaTime() {
			float tiempo = Time.deltaTime;
			if (boost > 0) {
				tiempo += Time.deltaTime * LevelConfig.boost_percent;
			}
			
			return tiempo;
		}

		protected override void Awake() {
			base.Awake();
			spriteRenderer = GetComponent<SpriteRenderer>();
			animator = GetComponent<Animator>();
		}

		/// <summary>
		/// Runs on every spawn, whether fresh or reused, so it must restore health, boost, moves,
		/// facing and animator state.
		/// </summary>
		public virtual void SetCastle(Castle c) {
			castle = c;
			boost = 0;
			moves = true;
			health = maxHealth;

			if (castle.playerNum == 1) {
				animator.runtimeAnimatorController = player1Controller;
			} else {
				animator.runtimeAnimatorController = player2Controller;
			}

			isUnit = true;

			goRight = castle.playerNum == 1;
			SetScaleX(goRight? Mathf.Abs(transform.localScale.x) : -Mathf.Abs(transform.localScale.x), false);

			size = GetSize2D();
			// offset is a random 0 to 0.25, plus 1.3 for fliers. sortingOrder falls as the random
			// part grows: 0.1 gives 15 - 4 = 11.
			float yOffset = Random.value * 0.25f;
			offset = yOffset;
			if (flies) {
				offset = 1.3f + yOffset;
			}

			spriteRenderer.sortingOrder = 15 - Mathf.RoundToInt(yOffset * 40);

			SetPosXY(castle.spawnPosition, false);
			MoveToGround();


			// A unit keeps one minimap marker across pool cycles and re-enables it instead of
			// creating another.
			if (miniMapUnit != null) {
				miniMapUnit.gameObject.SetActive(true);
			} else {
				miniMapUnit = Instantiate(LevelLogic.instance.miniMap.miniMapUnit).GetComponent<MiniMapUnit>();
			}

			miniMapUnit.SetSprite(unitType, castle.playerNum);

			if (healthBar != null) {
				healthBar.percent = 1f;
			}

			animator.SetInteger("AnimState", 0);
			animator.Rebind();
		}

		public virtual void Pool() {
			if (stormEffect != null) {
				Destroy(stormEffect);
				stormEffect = null;
			}
			
			if (speedEffect != null) {
				Destroy(speedEffect);
				speedEffect = null;
			}
		}
			
		protected virtual void Update() {

			if (boost > 0) {
				// boost counts down in real seconds, while the cooldown uses buffed time, so
				// boosted units also attack sooner.
				boost -= Time.deltaTime;
			}

			if (health > 0) {
				if (attackCooldown > 0) {
					attackCooldown -= BuffedDeltaTime();
				}

				TakeAction();

				if (miniMapUnit != null) {
					miniMapUnit.UpdatePosition(transform.position);
				}

				if (transform.position.x < 0) {
					SetPosX(0, false);
				}

				if (transform.position.x > LevelLogic.instance.mapLength) {
					SetPosX(LevelLogic.instance.mapLength, false);
				}

			} else {
				if (miniMapUnit != null) {
					miniMapUnit.gameObject.SetActive(false);
				}

				// Pool then deactivates the object, so this death branch runs once per life.
				castle.unitCount -= unitCost;
				GameObject dead = Instantiate(LevelLogic.instance.deadEffectPrefab);
				dead.transform.parent = UnitsLogic.instance.gameObject.transform;
				dead.transform.position = new Vector3(transform.position.x, transform.position.y, -1);

				if (healthBar != null) {
					healthBar.Show(false);
				}

				Pool();
			}
		}

		protected virtual void TakeAction() {

		}

	
	}
}
