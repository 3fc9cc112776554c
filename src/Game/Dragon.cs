/*
 * Flying ranged unit. flies is set before base.Awake, so SetCastle later gives the dragon the
 * larger offset. TakeAction fires a pooled FireBall at the nearest target, or flies forward when
 * nothing is found.
 */
namespace Game {
	using UnityEngine;
	using Base;

	public class Dragon : Unit {
		protected override void Awake () {
			flies = true;
			audioSource = LevelLogic.instance.dragonAudioSource;

			unitType = UnitType.Dragon;
			
			moveSpeed = LevelConfig.dragon_speed;
			health = LevelConfig.dragon_health;
			maxHealth = LevelConfig.dragon_health;
			attackDamage = LevelConfig.dragon_attackDamage;
			attackRate = LevelConfig.dragon_attackRate;
			attackDistance = LevelConfig.dragon_attackDistance;
			attackBlast = LevelConfig.dragon_attackBlast;
			attacksAir = LevelConfig.dragon_attacksAir;
			attacksGround = LevelConfig.dragon_attacksGround;
			unitCost = LevelConfig.dragon_unitCost;

			base.Awake();
		}

		public override void Pool() {
			base.Pool();
			// base.Pool first destroys any spell effects, then the dragon returns to its pool.
			UnitsLogic.instance.PoolDragon(this);
		}

		protected override void TakeAction () {
			Target closestTarget = GetClosestTarget(false);
			if (closestTarget != null) {
				if (attackCooldown <= 0.0f) {
					animator.SetTrigger("Attack");
						FireBall fireBall = UnitsLogic.instance.GetFireBall(this, closestTarget);
						// The fireball takes this unit's damage and blast. The cooldown then
						// blocks another shot for attackRate seconds of buffed time.
						fireBall.damage = attackDamage;
						fireBall.blast = attackBlast;
					attackCooldown = attackRate;
				} else {
					animator.SetInteger("AnimState", 0);
				}
			} else {
				if (moves) {
					animator.SetInteger("AnimState", 1);
					// Player 1 moves toward larger x and player 2 toward smaller x, scaled by
					// buffed time so that a boost speeds it up.
					SetPosX((goRight ? 1 : -1) * BuffedDeltaTime() * moveSpeed, true);
					MoveToGround();
				} else {
					animator.SetInteger("AnimState", 0);
				}
			}
		}
	}
}
