/*
 * A healer's life force: its damage is negative, so it heals.
 */
namespace Game {
	using UnityEngine;

	public class LifeForce : Projectile {
		protected override void Pool() {
			UnitsLogic.instance.PoolLifeForce(this);
		}
	}
}
