/*
 * Shared flight of Arrow, FireBall, LifeForce and Melee. SetTarget starts it at its parent; after
 * the parent's waitShot it plays the parent's sound and flies to its final target (Melee strikes in
 * place), then damages that target and every other enemy of the parent within blast of it, shows
 * its effect and goes back to its UnitsLogic pool.
 */
namespace Game {
	using UnityEngine;
	using System.Collections;
	using Base;

	public abstract class Projectile : BaseMonoBehaviour {
		[HideInInspector]
		public float damage;
		[HideInInspector]
		public float blast;

		public float speed = 6;

		protected Target parent;
		protected Target final;

		protected virtual bool Travels() {
			return true;
		}

		protected virtual GameObject EffectPrefab() {
			return null;
		}

		protected abstract void Pool();

		public void SetTarget(Target parent, Target final) {
			this.parent = parent;
			this.final = final;
			SetPosXY(Travels() ? parent.transform.position : final.transform.position);
			StartCoroutine("Fly");
		}

		IEnumerator Fly() {
			yield return new WaitForSeconds(parent.waitShot);

			if (parent.audioSource != null) {
				parent.audioSource.Play();
			}

			Vector2 position = final.transform.position;
			while (Travels() && Vector2.Distance(GetPosXY(), position) > 0.05f) {
				if (final.gameObject.activeInHierarchy) {
					position = final.transform.position;
				}
				float step = speed * Time.deltaTime;
				Vector2 toTarget = position - GetPosXY();
				SetPosXY(toTarget.magnitude <= step ? position : GetPosXY() + toTarget.normalized * step);
				yield return null;
			}

			Hit();
		}

		void Hit() {
			foreach (Target t in LevelLogic.instance.targets.ToArray()) {
				if (t.health <= 0 || !t.gameObject.activeInHierarchy) {
					continue;
				}
				if (t == final || (t.castle != parent.castle && Mathf.Abs(t.transform.position.x - final.transform.position.x) < blast)) {
					t.TakeDamage(damage);
				}
			}

			if (EffectPrefab() != null) {
				Target.ShowEffect(EffectPrefab(), transform.position);
			}

			Pool();
		}
	}
}
