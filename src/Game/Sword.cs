/*
 * Basic melee unit with the same cycle as the other fighters: stats come from LevelConfig in
 * Awake, then each frame TakeAction either strikes through a pooled Melee or advances.
 */
namespace Game {
	using UnityEngine;
	using Base;

	public class Sword : Unit {
		
		protected override void Awake () {
			flies = false;
			audioSource = LevelLogic.instance.swordAudioSource;

			unitType = UnitType.Sword;

			health = LevelConfig.sword_health;
			maxHealth = LevelConfig.sword_health;
			moveSpeed = LevelConfig.sword_speed;
			attackDamage = LevelConfig.sword_attackDamage;
			attackRate = LevelConfig.sword_attackRate;
			attackDistance = LevelConfig.sword_attackDistance;
			attackBlast = LevelConfig.sword_attackBlast;
			attacksAir = LevelConfig.sword_attacksAir;
			attacksGround = LevelConfig.sword_attacksGround;
			unitCost = LevelConfig.sword_unitCost;

			waitShot = 0.6f;

			base.Awake();
		}

		public override void Pool() {
			base.Pool();
			// Order matters here: base.Pool clears effects first, then PoolSword removes the sword
			// from targets and deactivates it, so no further Update runs.
			UnitsLogic.instance.PoolSword(this);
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
					animator.SetInteger("AnimState", 0);
				}
			} else {
				if (moves) {
					animator.SetInteger("AnimState", 1);
					// The step is speed times buffed delta time: a speed of 2 at a delta of 0.02
					// moves 0.04 per frame, plus the boost share.
					SetPosX((goRight ? 1 : -1) * BuffedDeltaTime() * moveSpeed, true);
					MoveToGround();
				} else {
					animator.SetInteger("AnimState", 0);
				}
			}
		}
	}
}
