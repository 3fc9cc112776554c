/*
 * Runs a player's life cycle on a Unity object: it waits idle until a wake input, then cycles
 * through alive, dead and revived states while tracking health, energy, lives and a timed
 * invulnerability. Update drives the state machine each frame from the playing, dead and
 * invulnerable flags, and FixedUpdate runs physics work only while the player is alive. Death and
 * revival switch the attached colliders and rigidbody on or off through EnableController, so a
 * dead player neither collides nor simulates. Six directional contact flags are refreshed each
 * physics step by probing thin boxes just outside the collider's bounds, and subclasses supply
 * movement through ManageInput and UpdateVelocity.
 */
using UnityEngine;

namespace Base{
	/// <summary>
	/// Subclasses override the empty ManageInput and UpdateVelocity hooks and may override
	/// ListenToWakeInput; the collidingX flags are the intended input for velocity decisions.
	/// </summary>
	public class BasePlayer : BaseMonoBehaviour {
		/// <summary>
		/// Setup
		/// </summary>
		public int playerNum;

		/// <summary>
		/// Controls
		/// </summary>
		[HideInInspector]
		public bool playing;

		/// <summary>
		/// Stats
		/// </summary>
		[HideInInspector]
		public int score;
		[HideInInspector]
		public int lives = 1000;
		[HideInInspector]
		public bool dead = true;
		[HideInInspector]
		public Vector3 startPos = Vector3.zero;
		[HideInInspector]
		public float health = 100f;
		[HideInInspector]
		public float maxHealth = 100f;
		[HideInInspector]
		public float energy = 100f;
		[HideInInspector]
		public float maxEnergy = 100f;
		/// <summary>
		/// Seconds a dead player waits before Update calls Revive.
		/// </summary>
		protected float deadCooldown = 1f;
		protected float currentDeadCooldown;

		/// <summary>
		/// Invulnerability
		/// </summary>
		[HideInInspector]
		public bool invulnerable;
		/// <summary>
		/// Never assigned here, so it stays 0 unless a subclass sets it; with 0 the invulnerability
		/// granted by Revive is cleared on the very next Update.
		/// </summary>
		protected float invulnerableCooldown;
		protected float currentInvulnerableCooldown;

		/// <summary>
		/// Collision
		/// </summary>
		protected float collideBoxHalfSize = .001f;
		protected float collideBoxOffset = .001f;
		/// <summary>
		/// Bit 0 only, so probes detect colliders on the Default layer and ignore every other
		/// layer.
		/// </summary>
		protected int collideLayerMask = (1<<0);

		/// <summary>
		/// Misc
		/// </summary>
		protected MeshRenderer meshRenderer;
		protected CapsuleCollider capsuleCollider;
		protected BoxCollider boxCollider;
		protected SphereCollider sphereCollider;
		protected Rigidbody rigidBody;
		protected bool collidingUp;
		protected bool collidingDown;
		protected bool collidingRight;
		protected bool collidingLeft;
		protected bool collidingFront;
		protected bool collidingBack;
		protected BaseInputListener inputListener;

		/// <summary>
		/// Reuses an existing BaseInputListener or adds one, so Update can call it without a null
		/// check. The start position is captured here and every Revive returns the player to it.
		/// The controller is disabled at the end, after the component fields are filled, because
		/// EnableController only touches non-null components.
		/// </summary>
		protected virtual void Awake () {
			inputListener = GetComponent<BaseInputListener> ();
			if (inputListener == null) {
				inputListener = gameObject.AddComponent<BaseInputListener> ();
			}
			meshRenderer = GetComponent<MeshRenderer> ();
			startPos = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
			if (meshRenderer != null) {
				meshRenderer.enabled = false;
			}

			rigidBody = gameObject.GetComponent<Rigidbody> ();
			capsuleCollider = gameObject.GetComponent<CapsuleCollider> ();
			boxCollider = gameObject.GetComponent<BoxCollider> ();
			sphereCollider = gameObject.GetComponent<SphereCollider> ();
			EnableController (false);

		}

		/// <summary>
		/// While dead, the timer counts down and Revive runs on the first frame it is at or below
		/// 0. When lives reach 0, Revive returns without change, so dead stays true and Revive is
		/// attempted every frame. Example: invulnerableCooldown 2 at 60 fps counts down about 120
		/// frames at half alpha, then one frame restores full alpha and clears the flag. Input is
		/// skipped on any frame the listener declines it.
		/// </summary>
		protected virtual void Update () {
			if (playing) {
				if (dead) {
					if (currentDeadCooldown <= 0) {
						Revive ();
					} else {
						currentDeadCooldown -= Time.deltaTime;
					}
				} else {
					if (invulnerable && currentInvulnerableCooldown <= 0) {
						invulnerable = false;
						SetColorAlpha (1);
					} else if (invulnerable) {
						currentInvulnerableCooldown -= Time.deltaTime;
						SetColorAlpha (0.5f);
					}

					if (inputListener.ShouldReactToInput ()) {
						ManageInput ();
					}
				}

			} else {
				if (inputListener.ShouldReactToInput ()) {
					ListenToWakeInput ();
				}
			}
		}

		/// <summary>
		/// Contacts are refreshed before UpdateVelocity so the velocity hook sees flags from this
		/// same physics step.
		/// </summary>
		protected virtual void FixedUpdate () {
			if (playing && !dead) {
				UpdateCollisions ();
				UpdateVelocity ();
			}
		}

		/// <summary>
		/// Only the first call has an effect; later calls while playing are ignored.
		/// </summary>
		public virtual void StartPlaying () {
			if (!playing) {
				playing = true;
				Revive ();
			}
		}

		/// <summary>
		/// Does nothing when lives is 0 or below. It restores full health and energy, starts the
		/// invulnerability timer and moves the player back to startPos.
		/// </summary>
		public virtual void Revive () {
			if (lives > 0) {
				EnableController (true);
				dead = false;
				invulnerable = true;
				energy = maxEnergy;
				health = maxHealth;
				currentInvulnerableCooldown = invulnerableCooldown;
				if (meshRenderer != null) {
					meshRenderer.enabled = true;
				}
				SetPos (startPos.x, startPos.y, startPos.z);
			}
		}

		/// <summary>
		/// Damage is ignored while invulnerable. Example: health 100 takes 30 three times to reach
		/// 10, then a fourth hit of 30 gives -20, which is clamped to 0 and calls Die.
		/// </summary>
		public virtual void TakeDamage (float damage) {
			if (invulnerable) {
				return;
			}
			health -= damage;
			if (health <= 0) {
				health = 0;
				Die ();
			}
		}

		/// <summary>
		/// The guard makes repeated calls harmless: once dead, or while invulnerable or not
		/// playing, nothing changes. Each successful call costs one life and starts the revive
		/// timer.
		/// </summary>
		public virtual void Die () {
			if (playing && !dead && !invulnerable) {
				EnableController (false);
				dead = true;
				health = 0;
				energy = 0;
				lives--;
				invulnerable = false;
				if (meshRenderer != null) {
					meshRenderer.enabled = false;
				}
				currentDeadCooldown = deadCooldown;
			}
		}

		/// <summary>
		/// Toggles every attached collider type rather than just one, and makes the rigidbody
		/// kinematic when disabled so physics stops moving it.
		/// </summary>
		protected virtual void EnableController (bool enable) {
			if (enable) {
				if (capsuleCollider != null) {
					capsuleCollider.enabled = true;
				}
				if (boxCollider != null) {
					boxCollider.enabled = true;
				}
				if (sphereCollider != null) {
					sphereCollider.enabled = true;
				}
				if (rigidBody != null) {
					rigidBody.isKinematic = false;
				}
			} else {
				if (capsuleCollider != null) {
					capsuleCollider.enabled = false;
				}
				if (boxCollider != null) {
					boxCollider.enabled = false;
				}
				if (sphereCollider != null) {
					sphereCollider.enabled = false;
				}
				if (rigidBody != null) {
					rigidBody.isKinematic = true;
				}
			}
		}

		/// <summary>
		/// Only one collider is probed, chosen in the order box, capsule, sphere. Physics.CheckBox
		/// takes half extents, so size * 4 / 10 gives a probe covering 80% of that axis. Example:
		/// bounds 1 x 2 x 1 with max.y 2 gives the upward probe centered at y 2.001 with half
		/// extents 0.4, 0.001, 0.4, a 0.8 by 0.002 by 0.8 slab directly above the top face.
		/// </summary>
		protected void UpdateCollisions () {
			if (boxCollider != null) {
				var centerX = boxCollider.bounds.center.x;
				var centerY = boxCollider.bounds.center.y;
				var centerZ = boxCollider.bounds.center.z;
				var maxY = boxCollider.bounds.max.y;
				var minY = boxCollider.bounds.min.y;
				var minX = boxCollider.bounds.min.x;
				var maxX = boxCollider.bounds.max.x;
				var minZ = boxCollider.bounds.min.z;
				var maxZ = boxCollider.bounds.max.z;
				var sizeX = boxCollider.bounds.size.x * 4 / 10;
				var sizeY = boxCollider.bounds.size.y * 4 / 10;
				var sizeZ = boxCollider.bounds.size.z * 4 / 10;
				collidingUp = Physics.CheckBox(new Vector3 (centerX, maxY + collideBoxOffset, centerZ), new Vector3 (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
				collidingDown = Physics.CheckBox(new Vector3 (centerX, minY - collideBoxOffset, centerZ), new Vector3 (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
				collidingLeft = Physics.CheckBox(new Vector3 (minX - collideBoxOffset, centerY, centerZ), new Vector3 (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
				collidingRight = Physics.CheckBox(new Vector3 (maxX + collideBoxOffset, centerY, centerZ), new Vector3 (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
				collidingFront = Physics.CheckBox(new Vector3 (centerX, centerY, minZ - collideBoxOffset), new Vector3 (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
				collidingBack = Physics.CheckBox(new Vector3 (centerX, centerY, maxZ + collideBoxOffset), new Vector3 (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
			} else if (capsuleCollider != null) {
				var centerX = capsuleCollider.bounds.center.x;
				var centerY = capsuleCollider.bounds.center.y;
				var centerZ = capsuleCollider.bounds.center.z;
				var maxY = capsuleCollider.bounds.max.y;
				var minY = capsuleCollider.bounds.min.y;
				var minX = capsuleCollider.bounds.min.x;
				var maxX = capsuleCollider.bounds.max.x;
				var minZ = capsuleCollider.bounds.min.z;
				var maxZ = capsuleCollider.bounds.max.z;
				var sizeX = capsuleCollider.bounds.size.x * 4 / 10;
				var sizeY = capsuleCollider.bounds.size.y * 4 / 10;
				var sizeZ = capsuleCollider.bounds.size.z * 4 / 10;
				collidingUp = Physics.CheckBox(new Vector3 (centerX, maxY + collideBoxOffset, centerZ), new Vector3 (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
				collidingDown = Physics.CheckBox(new Vector3 (centerX, minY - collideBoxOffset, centerZ), new Vector3 (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
				collidingLeft = Physics.CheckBox(new Vector3 (minX - collideBoxOffset, centerY, centerZ), new Vector3 (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
				collidingRight = Physics.CheckBox(new Vector3 (maxX + collideBoxOffset, centerY, centerZ), new Vector3 (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
				collidingFront = Physics.CheckBox(new Vector3 (centerX, centerY, minZ - collideBoxOffset), new Vector3 (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
				collidingBack = Physics.CheckBox(new Vector3 (centerX, centerY, maxZ + collideBoxOffset), new Vector3 (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
			} else if (sphereCollider != null) {
				var centerX = sphereCollider.bounds.center.x;
				var centerY = sphereCollider.bounds.center.y;
				var centerZ = sphereCollider.bounds.center.z;
				var maxY = sphereCollider.bounds.max.y;
				var minY = sphereCollider.bounds.min.y;
				var minX = sphereCollider.bounds.min.x;
				var maxX = sphereCollider.bounds.max.x;
				var minZ = sphereCollider.bounds.min.z;
				var maxZ = sphereCollider.bounds.max.z;
				var sizeX = sphereCollider.bounds.size.x * 4 / 10;
				var sizeY = sphereCollider.bounds.size.y * 4 / 10;
				var sizeZ = sphereCollider.bounds.size.z * 4 / 10;
				collidingUp = Physics.CheckBox(new Vector3 (centerX, maxY + collideBoxOffset, centerZ), new Vector3 (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
				collidingDown = Physics.CheckBox(new Vector3 (centerX, minY - collideBoxOffset, centerZ), new Vector3 (sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, collideLayerMask);
				collidingLeft = Physics.CheckBox(new Vector3 (minX - collideBoxOffset, centerY, centerZ), new Vector3 (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
				collidingRight = Physics.CheckBox(new Vector3 (maxX + collideBoxOffset, centerY, centerZ), new Vector3 (collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, collideLayerMask);
				collidingFront = Physics.CheckBox(new Vector3 (centerX, centerY, minZ - collideBoxOffset), new Vector3 (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
				collidingBack = Physics.CheckBox(new Vector3 (centerX, centerY, maxZ + collideBoxOffset), new Vector3 (sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, collideLayerMask);
			} else {
				collidingLeft = false;
				collidingRight = false;
				collidingUp = false;
				collidingDown = false;
				collidingFront = false;
				collidingBack = false;
			}

		}

		protected virtual void ManageInput () {

		}

		protected virtual void UpdateVelocity () {

		}

		/// <summary>
		/// Polled only while not playing, so Space starts the game once and is then handled by
		/// ManageInput instead.
		/// </summary>
		protected virtual void ListenToWakeInput () {
			if (Input.GetKey (KeyCode.Space)) {
				StartPlaying ();
			}
		}

		/// <summary>
		/// Fetches colliders here instead of using the fields because the editor can draw gizmos
		/// before Awake has run. The outer red cube is centered on transform.position, not the
		/// bounds center.
		/// </summary>
		protected virtual void OnDrawGizmosSelected () {
			Gizmos.color = Color.red;

			BoxCollider boxCollider = GetComponent<BoxCollider> ();
			if (boxCollider != null) {
				var centerX = boxCollider.bounds.center.x;
				var centerY = boxCollider.bounds.center.y;
				var centerZ = boxCollider.bounds.center.z;
				var maxY = boxCollider.bounds.max.y;
				var minY = boxCollider.bounds.min.y;
				var maxX = boxCollider.bounds.max.x;
				var minX = boxCollider.bounds.min.x;
				var minZ = boxCollider.bounds.min.z;
				var maxZ = boxCollider.bounds.max.z;
				// DrawWireCube takes full sizes, so 4 / 5 of the size matches the 4 / 10 half
				// extents used by the probes, and the thickness is doubled to match.
				var sizeX = boxCollider.bounds.size.x * 4 / 5;
				var sizeY = boxCollider.bounds.size.y * 4 / 5;
				var sizeZ = boxCollider.bounds.size.z * 4 / 5;
				Gizmos.DrawWireCube (transform.position, new Vector3 (boxCollider.bounds.size.x, boxCollider.bounds.size.y, boxCollider.bounds.size.z));
				Gizmos.color = Color.green;
				Gizmos.DrawWireCube (new Vector3 (centerX, maxY + collideBoxOffset, centerZ), new Vector3 (sizeX, collideBoxHalfSize * 2, sizeZ));
				Gizmos.DrawWireCube (new Vector3 (centerX, minY - collideBoxOffset, centerZ), new Vector3 (sizeX, collideBoxHalfSize * 2, sizeZ));
				Gizmos.DrawWireCube (new Vector3 (maxX + collideBoxOffset, centerY, centerZ), new Vector3 (collideBoxHalfSize * 2, sizeY, sizeZ));
				Gizmos.DrawWireCube (new Vector3 (minX - collideBoxOffset, centerY, centerZ), new Vector3 (collideBoxHalfSize * 2, sizeY, sizeZ));
				Gizmos.DrawWireCube (new Vector3 (centerX, centerY, minZ - collideBoxOffset), new Vector3 (sizeX, sizeY, collideBoxHalfSize * 2));
				Gizmos.DrawWireCube (new Vector3 (centerX, centerY, maxZ + collideBoxOffset), new Vector3 (sizeX, sizeY, collideBoxHalfSize * 2));
			}

			// This block runs even when a box collider was drawn, and Gizmos.color is still green
			// from that block, so the outer cube then appears green; sphere colliders get no
			// gizmos.
			CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider> ();
			if (capsuleCollider != null) {
				var centerX = capsuleCollider.bounds.center.x;
				var centerY = capsuleCollider.bounds.center.y;
				var centerZ = capsuleCollider.bounds.center.z;
				var maxY = capsuleCollider.bounds.max.y;
				var minY = capsuleCollider.bounds.min.y;
				var maxX = capsuleCollider.bounds.max.x;
				var minX = capsuleCollider.bounds.min.x;
				var minZ = capsuleCollider.bounds.min.z;
				var maxZ = capsuleCollider.bounds.max.z;
				var sizeX = capsuleCollider.bounds.size.x * 4 / 5;
				var sizeY = capsuleCollider.bounds.size.y * 4 / 5;
				var sizeZ = capsuleCollider.bounds.size.z * 4 / 5;
				Gizmos.DrawWireCube (transform.position, new Vector3 (capsuleCollider.bounds.size.x, capsuleCollider.bounds.size.y, capsuleCollider.bounds.size.z));
				Gizmos.color = Color.green;
				Gizmos.DrawWireCube (new Vector3 (centerX, maxY + collideBoxOffset, centerZ), new Vector3 (sizeX, collideBoxHalfSize * 2, sizeZ));
				Gizmos.DrawWireCube (new Vector3 (centerX, minY - collideBoxOffset, centerZ), new Vector3 (sizeX, collideBoxHalfSize * 2, sizeZ));
				Gizmos.DrawWireCube (new Vector3 (maxX + collideBoxOffset, centerY, centerZ), new Vector3 (collideBoxHalfSize * 2, sizeY, sizeZ));
				Gizmos.DrawWireCube (new Vector3 (minX - collideBoxOffset, centerY, centerZ), new Vector3 (collideBoxHalfSize * 2, sizeY, sizeZ));
				Gizmos.DrawWireCube (new Vector3 (centerX, centerY, minZ - collideBoxOffset), new Vector3 (sizeX, sizeY, collideBoxHalfSize * 2));
				Gizmos.DrawWireCube (new Vector3 (centerX, centerY, maxZ + collideBoxOffset), new Vector3 (sizeX, sizeY, collideBoxHalfSize * 2));
			}
		}
	}

}
