/*
 * Ranged ground unit. Awake loads the archer stats from LevelConfig before base.Awake runs. On
 * every frame, TakeAction either fires a pooled Arrow at the nearest target or walks toward the
 * enemy side.
 */
namespace Game {
	using UnityEngine;
	using Base;

	public class Archer : Unit {
		protected override void Awake () {
			flies = false;
			audioSource = LevelLogic.instance.archerAudioSource;

			unitType = UnitType.Archer;

			health = LevelConfig.archer_health;
			maxHealth = LevelConfig.archer_health;
			moveSpeed = LevelConfig.archer_speed;
			attackDamage = LevelConfig.archer_attackDamage;
			attackRate = LevelConfig.archer_attackRate;
			attackDistance = LevelConfig.archer_attackDistance;
			attackBlast = LevelConfig.archer_attackBlast;
			attacksAir = LevelConfig.archer_attacksAir;
			attacksGround = LevelConfig.archer_attacksGround;
			unitCost = LevelConfig.archer_unitCost;

			waitShot = 0.8f;

			base.Awake();
		}

		public override void Pool() {
			// base.Pool destroys any spell effects before the archer goes back to its pool and is
			// deactivated.
			base.Pool();
			UnitsLogic.instance.PoolArcher(this);
		}

		protected override void TakeAction() {
			Target closestTarget = GetClosestTarget(false);
			if (closestTarget != null) {
				if (attackCooldown <= 0.0f) {
					animator.SetTrigger("Attack");
					Arrow arrow = UnitsLogic.instance.GetArrow(this, closestTarget);
					// The arrow carries this unit's damage and blast. The cooldown restarts at
					// attackRate and is ticked down in Unit.Update.
					arrow.damage = attackDamage;
					arrow.blast = attackBlast;
					attackCooldown = attackRate;
				} else {
					animator.SetInteger("AnimState", 0);
				}
			} else {
				if (moves) {
					animator.SetInteger("AnimState", 1);
					// The sign sends player 1 toward larger x and player 2 toward smaller x.
					SetPosX((goRight ? 1 : -1) * BuffedDeltaTime() * moveSpeed, true);
					MoveToGround();
				} else {
					animator.SetInteger("AnimState", 0);
				}
			}
		}
	}
}
