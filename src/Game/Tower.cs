/*
 * A tower in front of its castle. It regenerates and shoots like the castle. At zero health it
 * falls: out of the fight and of its castle's capacity, it gathers regeneration until that makes
 * tower_reviveHealthPercent of its health, then is reborn with it.
 */
namespace Game {
	using UnityEngine;
	using Base;

	public class Tower : Target {
		[HideInInspector]
		public bool attacks = true;
		[HideInInspector]
		public bool fallen;

		private float reviveHealth;
		private SpriteRenderer spriteRenderer;

		protected override void Awake() {
			audioSource = LevelLogic.instance.towerAudioSource;
			spriteRenderer = GetComponent<SpriteRenderer>();

			health = LevelConfig.tower_health;
			maxHealth = LevelConfig.tower_health;
			attackDamage = LevelConfig.tower_attackDamage;
			attackRate = LevelConfig.tower_attackRate;
			attackDistance = LevelConfig.tower_attackDistance;
			attackBlast = LevelConfig.tower_attackBlast;
			attacksAir = true;
			attacksGround = true;

			SetPosY(LevelConfig.tower_offset.y);

			base.Awake();
		}

		void Update() {
			if (!fallen && health <= 0) {
				fallen = true;
				reviveHealth = 0;
				spriteRenderer.enabled = false;
				ShowEffect(LevelLogic.instance.towerDestroyEffectPrefab, transform.position);
			}

			if (fallen) {
				reviveHealth += maxHealth * LevelConfig.tower_regeneration * Time.deltaTime;
				if (reviveHealth >= maxHealth * LevelConfig.tower_reviveHealthPercent) {
					fallen = false;
					spriteRenderer.enabled = true;
					TakeDamage(-reviveHealth);
					ShowEffect(LevelLogic.instance.towerRebirthPrefab, transform.position);
				}
			} else {
				Defend(LevelConfig.tower_regeneration, attacks);
			}
		}
	}
}
