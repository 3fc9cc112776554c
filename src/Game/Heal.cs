/*
 * Healer: rather than fighting, TakeAction looks for an ally to treat and sends it a pooled
 * LifeForce. When no one needs healing, it repositions instead: it advances, falls back at two
 * thirds of its speed, or waits and searches again.
 */
namespace Game {
	using UnityEngine;
	using Base;

	public class Heal : Unit {

		protected override void Awake () {
			flies = false;
			audioSource = LevelLogic.instance.healAudioSource;

			unitType = UnitType.Heal;

			health = LevelConfig.heal_health;
			maxHealth = LevelConfig.heal_health;
			moveSpeed = LevelConfig.heal_speed;
			attackDamage = LevelConfig.heal_attackDamage;
			attackRate = LevelConfig.heal_attackRate;
			attackDistance = LevelConfig.heal_attackDistance;
			attackBlast = LevelConfig.heal_attackBlast;
			attacksAir = LevelConfig.heal_attacksAir;
			attacksGround = LevelConfig.heal_attacksGround;
			unitCost = LevelConfig.heal_unitCost;

			waitShot = 0.3f;

			base.Awake();
		}

		public override void Pool() {
			base.Pool();
			UnitsLogic.instance.PoolHeal(this);
		}

		protected override void TakeAction () {
			// The first search passes 0.5f, and several fallback branches below search again with
			// 1.
			Target damagedUnit = GetHealTarget(0.5f);

			if (damagedUnit == null) {
				Target closestTarget = GetClosestTarget(true);
				// Advances only while IsUnitAhead is true within attackDistance and
				// GetClosestTarget(true) found nothing.
				if (moves && IsUnitAhead(attackDistance, false, true) && closestTarget == null) {
					SetScaleX(goRight? Mathf.Abs(transform.localScale.x) : -Mathf.Abs(transform.localScale.x), false);
					SetPosX((goRight ? 1 : -1) * BuffedDeltaTime() * moveSpeed, true);
					animator.SetInteger("AnimState", 1);
				} else if (IsUnitAhead(0.3f, false, true) && closestTarget == null) {
					animator.SetInteger("AnimState", 0);
					damagedUnit = GetHealTarget(1);
				} else if (closestTarget != null && moves) {
					// When a target is found, the healer always slides back, for example at 2 per
					// second when moveSpeed is 3. It turns and plays the walk animation only once
					// the gap is within attackDistance minus 0.05; otherwise it idles while
					// sliding.
					float dif = Mathf.Abs(closestTarget.transform.position.x - transform.position.x);
					if (dif > attackDistance - 0.05f) {
						animator.SetInteger("AnimState", 0);
					} else {
						SetScaleX(!goRight? Mathf.Abs(transform.localScale.x) : -Mathf.Abs(transform.localScale.x), false);
						animator.SetInteger("AnimState", 1);
						
					}
					SetPosX((goRight ? -1 : 1) * BuffedDeltaTime() * moveSpeed * 2.0f/3.0f, true);
				} else if (moves && !IsUnitAhead(0, false, true)) {
					SetScaleX(!goRight? Mathf.Abs(transform.localScale.x) : -Mathf.Abs(transform.localScale.x), false);
					animator.SetInteger("AnimState", 1);
					SetPosX((goRight ? -1 : 1) * BuffedDeltaTime() * moveSpeed * 2.0f/3.0f, true);
				} else {
					damagedUnit = GetHealTarget(1);
					animator.SetInteger("AnimState", 0);
				}
				MoveToGround();
			}

			// A unit found by any search receives a LifeForce carrying attackDamage and
			// attackBlast, gated by the same cooldown that other units use for attacks.
			if (damagedUnit != null) {
				if (attackCooldown <= 0.0f) {
					animator.SetTrigger("Attack");
						LifeForce lifeForce = UnitsLogic.instance.GetLifeForce(this, damagedUnit);
						lifeForce.damage = attackDamage;
						lifeForce.blast = attackBlast;
					attackCooldown = attackRate;
				} else {
					animator.SetInteger("AnimState", 0);
				}
			}
		}
	}
}
