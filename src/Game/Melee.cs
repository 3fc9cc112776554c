/*
 * A sword or mace strike, which hits in place and shows meleeEffectPrefab.
 */
namespace Game {
	using UnityEngine;

	public class Melee : Projectile {
		protected override bool Travels() {
			return false;
		}

		protected override GameObject EffectPrefab() {
			return LevelLogic.instance.meleeEffectPrefab;
		}

		protected override void Pool() {
			UnitsLogic.instance.PoolMelee(this);
		}
	}
}
