/*
 * A dragon's fireball, which bursts in fireBallEffectPrefab.
 */
namespace Game {
	using UnityEngine;

	public class FireBall : Projectile {
		protected override GameObject EffectPrefab() {
			return LevelLogic.instance.fireBallEffectPrefab;
		}

		protected override void Pool() {
			UnitsLogic.instance.PoolFireBall(this);
		}
	}
}
