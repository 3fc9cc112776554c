/*
 * Base for everything that fights in the lane: units, castles and towers. Awake joins
 * LevelLogic.targets and makes a health bar that follows the target and shows while it is hurt.
 * The search methods compare x positions only, since the lane runs along x.
 */
namespace Game {
	using UnityEngine;
	using Base;

	public class Target : BaseMonoBehaviour {

		[HideInInspector]
		public Castle castle;
		[HideInInspector]
		public float health;
		[HideInInspector]
		public float maxHealth;
		[HideInInspector]
		public bool isUnit;
		[HideInInspector]
		public bool flies;
		[HideInInspector]
		public Vector2 size;
		[HideInInspector]
		public float offset;
		[HideInInspector]
		public BaseFillBar2D healthBar;
		[HideInInspector]
		public AudioSource audioSource;

		[HideInInspector]
		public float attackDamage;
		[HideInInspector]
		public float attackRate;
		[HideInInspector]
		public float attackDistance;
		[HideInInspector]
		public float attackBlast;
		[HideInInspector]
		public bool attacksAir;
		[HideInInspector]
		public bool attacksGround;
		[HideInInspector]
		public float attackCooldown;
		/// <summary>
		/// Seconds between the attack animation starting and the projectile leaving.
		/// </summary>
		[HideInInspector]
		public float waitShot;

		protected virtual void Awake() {
			LevelLogic.instance.targets.Add(this);
			size = GetSize2D();

			healthBar = Instantiate(LevelLogic.instance.healthBarPrefab).GetComponentInChildren<BaseFillBar2D>();
			healthBar.FollowObject(gameObject, new Vector2(0, size.y / 2 + 0.2f));
			healthBar.Show(false);
		}

		/// <summary>
		/// Negative damage heals. Health stays within 0 and maxHealth.
		/// </summary>
		public void TakeDamage(float damage) {
			health = Mathf.Clamp(health - damage, 0, maxHealth);

			if (healthBar != null) {
				healthBar.percent = health / maxHealth;
				healthBar.Show(health > 0 && health < maxHealth);
			}
		}

		bool IsAlive(Target t) {
			return t != this && t.health > 0 && t.gameObject.activeInHierarchy;
		}

		float DistanceTo(Target t) {
			return Mathf.Abs(t.transform.position.x - transform.position.x);
		}

		/// <summary>
		/// The nearest living enemy within attackDistance that this target may hit: fliers need
		/// attacksAir, the rest attacksGround. onlyUnits skips castles and towers.
		/// </summary>
		public Target GetClosestTarget(bool onlyUnits) {
			Target closest = null;
			foreach (Target t in LevelLogic.instance.targets) {
				if (!IsAlive(t) || t.castle == castle || (onlyUnits && !t.isUnit)) {
					continue;
				}
				if (t.flies ? !attacksAir : !attacksGround) {
					continue;
				}
				if (DistanceTo(t) <= attackDistance && (closest == null || DistanceTo(t) < DistanceTo(closest))) {
					closest = t;
				}
			}
			return closest;
		}

		/// <summary>
		/// The nearest living allied unit within attackDistance whose health is below percent of
		/// its maximum.
		/// </summary>
		public Target GetHealTarget(float percent) {
			Target closest = null;
			foreach (Target t in LevelLogic.instance.targets) {
				if (IsAlive(t) && t.isUnit && t.castle == castle && t.health < t.maxHealth * percent && DistanceTo(t) <= attackDistance) {
					if (closest == null || DistanceTo(t) < DistanceTo(closest)) {
						closest = t;
					}
				}
			}
			return closest;
		}

		/// <summary>
		/// True when a living unit of the asked side stands farther than distance ahead, in the
		/// direction this side walks.
		/// </summary>
		public bool IsUnitAhead(float distance, bool enemies, bool allies) {
			float direction = castle.playerNum == 1 ? 1 : -1;
			foreach (Target t in LevelLogic.instance.targets) {
				bool side = t.castle == castle ? allies : enemies;
				if (IsAlive(t) && t.isUnit && side && (t.transform.position.x - transform.position.x) * direction > distance) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Shows an effect at position, kept with the level's units.
		/// </summary>
		public static void ShowEffect(GameObject effectPrefab, Vector3 position) {
			GameObject effect = Instantiate(effectPrefab);
			effect.transform.parent = UnitsLogic.instance.transform;
			effect.transform.position = position;
		}

		public void MoveToGround() {
			SetPosY(offset);
		}

		/// <summary>
		/// Castles and towers: regenerate, and shoot pooled arrows at the nearest enemy when they
		/// attack.
		/// </summary>
		protected void Defend(float regeneration, bool attacks) {
			TakeDamage(-maxHealth * regeneration * Time.deltaTime);

			if (attackCooldown > 0) {
				attackCooldown -= Time.deltaTime;
			} else if (attacks) {
				Target closestTarget = GetClosestTarget(false);
				if (closestTarget != null) {
					Arrow arrow = UnitsLogic.instance.GetArrow(this, closestTarget);
					arrow.damage = attackDamage;
					arrow.blast = attackBlast;
					attackCooldown = attackRate;
				}
			}
		}
	}
}
