/*
 * Melee unit. Awake copies the mace stats from LevelConfig before base.Awake runs. TakeAction
 * strikes the nearest target through a pooled Melee hit, or advances while nothing is in reach.
 */
namespace Game {
	using UnityEngine;
	using Base;

	public class Mace : Unit {
		protected override void Awake () {
			flies = false;
			audioSource = LevelLogic.instance.maceAudioSource;

			unitType = UnitType.Mace;
			
			moveSpeed = LevelConfig.mace_speed;
			health = LevelConfig.mace_health;
			maxHealth = LevelConfig.mace_health;
			attackDamage = LevelConfig.mace_attackDamage;
			attackRate = LevelConfig.mace_attackRate;
			attackDistance = LevelConfig.mace_attackDistance;
			attackBlast = LevelConfig.mace_attackBlast;
			attacksAir = LevelConfig.mace_attacksAir;
			attacksGround = LevelConfig.mace_attacksGround;
			unitCost = LevelConfig.mace_unitCost;

			waitShot = 0.4f;

			base.Awake();
		}

		public override void Pool() {
			base.Pool();
			// After base.Pool destroys spell effects, the mace goes back to its pool, is
			// deactivated and leaves the target list.
			UnitsLogic.instance.PoolMace(this);
		}

		protected override void TakeAction () {
			Target closestTarget = GetClosestTarget(false);
			if (closestTarget != null) {
				if (attackCooldown <= 0.0f) {
					animator.SetTrigger("Attack");
						Melee melee = UnitsLogic.instance.GetMelee(this, closestTarget);
						melee.damage = attackDamage;
						melee.blast = attackBlast;
					attackCooldown = attackRate;
				} else {
					// While the cooldown runs, the mace stands in the idle animation state instead
					// of walking on.
					animator.SetInteger("AnimState", 0);
				}
			} else {
				if (moves) {
					animator.SetInteger("AnimState", 1);
					SetPosX((goRight ? 1 : -1) * BuffedDeltaTime() * moveSpeed, true);
					MoveToGround();
				} else {
					animator.SetInteger("AnimState", 0);
				}
			}
		}
	}
}
