/*
 * A castle's, tower's or archer's arrow.
 */
namespace Game {
	using UnityEngine;

	public class Arrow : Projectile {
		protected override void Pool() {
			UnitsLogic.instance.PoolArrow(this);
		}
	}
}
