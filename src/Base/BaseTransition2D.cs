/*
 * Animates a 2D object into or out of view by fading its alpha and, depending on the chosen type,
 * also offsetting its position by transitionMove, scaling it from or to zero, or turning it
 * through a full rotation. A Start method records the resting pose in originalData and the far end
 * of the motion in otherData, flags which properties move, and zeroes the timer. Update then
 * advances the active direction each frame, interpolating between the two poses with SmoothStep
 * once the wait has passed. When the timer passes wait plus duration, the resting pose is
 * restored; an out transition also deactivates the object and can destroy it. The static helpers
 * get or add the component on a GameObject and start it.
 */
using UnityEngine;
using Base;

namespace Base
{
	public class BaseTransition2D : BaseMonoBehaviour
	{

		/// <summary>
		/// When set and nothing is running at Start, the in transition begins by itself.
		/// StartTransitionIn clears it, so it fires only once.
		/// </summary>
		public bool transitionInAutoStart;
		public float transitionInWait;
		public Transition2DInType transitionInType;

		[HideInInspector]
		public bool onTransitionIn;
		/// <summary>
		/// If set, an out transition follows automatically when the in transition finishes. It also
		/// starts the out transition at Start when in auto start is off.
		/// </summary>
		public bool transitionOutAutoStart;
		public float transitionOutWait;
		public bool transitionOutDestroy;
		public Transition2DOutType transitionOutType;

		[HideInInspector]
		public bool onTransitionOut;

		/// <summary>
		/// Chooses Time.deltaTime or Time.unscaledDeltaTime for the timer, so an unscaled
		/// transition keeps running while the time scale is zero.
		/// </summary>
		public bool useScaledTime = true;

		public enum Transition2DInType
		{
			fade,
			left,
			right,
			down,
			up,
			grow,
			rotate
		}

		public enum Transition2DOutType
		{
			fade,
			left,
			right,
			down,
			up,
			shrink,
			rotate
		}

		public float transitionInTime = .5f;
		public float transitionOutTime = .5f;

		/// <summary>
		/// The Start methods set these to mark which properties the current transition animates.
		/// The update and restore methods touch only flagged properties, and every type flags
		/// alpha.
		/// </summary>
		protected bool posSet;
		protected bool alphaSet;
		protected bool angleSet;
		protected bool scaleSet;

		/// <summary>
		/// Snapshot of a pose; pos and scale are Vector2, so only x and y are stored.
		/// </summary>
		protected class ObjectData
		{
			public float angle;
			public Vector2 pos = Vector3.zero;
			public Vector2 scale = Vector3.one;
			public float alpha = 1;
		}

		protected float time;

		protected ObjectData originalData = new ObjectData();
		protected ObjectData otherData = new ObjectData();

		/// <summary>
		/// Distance in world units that the slide types offset along one axis.
		/// </summary>
		protected float transitionMove = 10f;

		/// <summary>
		/// Gets or adds the component, then applies the settings and starts only if no in
		/// transition is running. Otherwise the existing component is returned with its current
		/// settings unchanged.
		/// </summary>
		public static BaseTransition2D StartTransitionIn (GameObject g, Transition2DInType type, float wait, float time)
		{
			BaseTransition2D b = g.GetComponent<BaseTransition2D> ();

			if (b == null) {
				b = g.AddComponent<BaseTransition2D> ();
			}

			if (!b.onTransitionIn) {
				b.transitionInTime = time;
				b.transitionInType = type;
				b.transitionInWait = wait;
				b.StartTransitionIn ();
			}

			return b;

		}

		/// <summary>
		/// Same get-or-add pattern for the out direction; a call during a running out transition
		/// keeps that transition's settings and destroy flag.
		/// </summary>
		public static BaseTransition2D StartTransitionOut (GameObject g, Transition2DOutType type, float wait, float time, bool destroy)
		{
			BaseTransition2D b = g.GetComponent<BaseTransition2D> ();
	
			if (b == null) {
				b = g.AddComponent<BaseTransition2D> ();
			}

			if (!b.onTransitionOut) {
				b.transitionOutTime = time;
				b.transitionOutType = type;
				b.transitionOutWait = wait;
				b.transitionOutDestroy = destroy;
				b.StartTransitionOut ();
			}

			return b;

		}

		/// <summary>
		/// Checks the running flags so a transition already started by a static helper, which can
		/// run before Start, is not restarted. In wins when both auto flags are set, and out then
		/// chains from the end of the in transition.
		/// </summary>
		protected virtual void Start ()
		{
			if (!onTransitionIn && !onTransitionOut) {
				if (transitionInAutoStart) {
					this.StartTransitionIn();
				} else if (transitionOutAutoStart) {
					this.StartTransitionOut();
				}
			}
		}

		protected virtual void Update ()
		{

			if (onTransitionOut) {
				UpdateTransitionOut ();
			} else if (onTransitionIn) {
				UpdateTransitionIn ();
			}
		}

		public virtual void StartTransitionIn ()
		{

			// Runs unless an in transition is already playing on an active object, so an inactive
			// object can always be shown again.
			if (!onTransitionIn || !gameObject.activeSelf) {

				gameObject.SetActive (true);
				// Must run before the flags are reset and before SaveOriginal: it uses the
				// previous transition's flags to put back its resting pose, so the new snapshot is
				// not taken mid-animation.
				if (onTransitionOut) {
					RestoreOriginalData ();
				}
				transitionInAutoStart = false;
				onTransitionIn = true;
				onTransitionOut = false;
				time = 0;

				// originalData is the pose to end on; otherData starts as a copy, and the switch
				// below changes only the animated fields.
				SaveOriginal ();
				InitOtherData ();

				otherData.alpha = 0;
				SetColor2DAlpha (0);

				alphaSet = true;
				posSet = scaleSet = angleSet = false;

				switch (transitionInType) {
				// Slide types first move the object away and read the resulting position back as
				// the start point. For left, x grows by transitionMove (10) and the object slides
				// back left; for up, it starts below and rises.
				case Transition2DInType.left:
					SetPosX (transform.position.x + transitionMove);
					otherData.pos.x = transform.position.x;
					posSet = true;
					break;
				case Transition2DInType.right:
					SetPosX (transform.position.x - transitionMove);
					otherData.pos.x = transform.position.x;
					posSet = true;
					break;
				case Transition2DInType.up:
					SetPosY (transform.position.y - transitionMove);
					otherData.pos.y = transform.position.y;
					posSet = true;
					break;
				case Transition2DInType.down:
					SetPosY (transform.position.y + transitionMove);
					otherData.pos.y = transform.position.y;
					posSet = true;
					break;
				// otherData takes whatever local scale SetScaleXY left, and the animation grows
				// from there to the saved scale.
				case Transition2DInType.grow:
					SetScaleXY (0, 0);
					otherData.scale.x = transform.localScale.x;
					otherData.scale.y = transform.localScale.y;
					scaleSet = true;
					break;
				case Transition2DInType.rotate:
					// A start angle 360 below the rest angle makes the lerp sweep one full turn: a
					// rest angle of 30 runs from -330 to 30.
					otherData.angle = transform.localEulerAngles.z - 360;
					SetRotZ (transform.localEulerAngles.z - 360);
					angleSet = true;
					break;
				}
			}

		}

		protected virtual void UpdateTransitionIn ()
		{

			// Example with wait 0.2 and time 0.5: nothing moves before 0.2. At 0.45 the fraction
			// is (0.45-0.2)/0.5 = 0.5, which SmoothStep keeps at 0.5. From 0.7 the first branch
			// snaps to the rest pose.
			time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
			if (time >= transitionInWait + transitionInTime) {

				// Writing the saved pose exactly removes any gap left by the last partial frame.
				RestoreOriginalData ();
				onTransitionIn = false;
				if (transitionOutAutoStart) {
					this.StartTransitionOut ();
				}
			} else if (time >= transitionInWait) {
				float f = Mathf.SmoothStep (0, 1, (time - transitionInWait) / transitionInTime);
				if (alphaSet) {
					SetColor2DAlpha (Mathf.Lerp (otherData.alpha, originalData.alpha, f));
				}
				if (scaleSet) {
					SetScale (Vector3.Lerp (otherData.scale, originalData.scale, f));
				}
				if (angleSet) {
					SetRotZ (Mathf.Lerp (otherData.angle, originalData.angle, f));
				}
				if (posSet) {
					SetPos (Vector3.Lerp (otherData.pos, originalData.pos, f));
				}
			}
		}

		public virtual void StartTransitionOut ()
		{
			// Ignored while already leaving or when the object is inactive.
			if (!onTransitionOut && gameObject.activeSelf) {
				transitionOutAutoStart = false;
				// Restores first so the snapshot below is the rest pose, not a mid-way one.
				if (onTransitionIn) {
					RestoreOriginalData ();
				}

				onTransitionOut = true;
				onTransitionIn = false;
				time = 0;
			
				SaveOriginal ();
				InitOtherData ();

				// Every out type fades to 0 from the alpha saved as 1; the switch adds a target
				// for at most one other property.
				otherData.alpha = 0;
			
				alphaSet = true;
				posSet = scaleSet = angleSet = false;
			


				switch (transitionOutType) {
				case Transition2DOutType.left:

					// Targets are relative to the current position: left ends transitionMove units
					// to the left.
					otherData.pos.x = transform.position.x - transitionMove;
					posSet = true;
					break;
				case Transition2DOutType.right:
					otherData.pos.x = transform.position.x + transitionMove;

					posSet = true;
					break;
				case Transition2DOutType.up:
					otherData.pos.y = transform.position.y + transitionMove;

					posSet = true;
					break;
				case Transition2DOutType.down:
					otherData.pos.y = transform.position.y - transitionMove;

					posSet = true;
					break;
				case Transition2DOutType.shrink:
					otherData.scale = Vector3.zero;

					scaleSet = true;
					break;
				case Transition2DOutType.rotate:
					otherData.angle = transform.localEulerAngles.z - 360;
					angleSet = true;
					break;
				}
			}

		}

		protected virtual void UpdateTransitionOut ()
		{
			time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
			if (time >= transitionOutTime + transitionOutWait) {
				// Deactivates first, then resets the pose while hidden, so the next in transition
				// snapshots the rest pose.
				gameObject.SetActive (false);
				RestoreOriginalData ();
				onTransitionOut = false;
				if (transitionOutDestroy) {
					Destroy (gameObject);
				}
			} else if (time >= transitionOutWait) {
				float f = Mathf.SmoothStep (0, 1, (time - transitionOutWait) / transitionOutTime);
				if (alphaSet) {
					SetColor2DAlpha (Mathf.Lerp (originalData.alpha, otherData.alpha, f));
				}
				if (scaleSet) {
					SetScale (Vector3.Lerp (originalData.scale, otherData.scale, f));
				}
				if (angleSet) {
					SetRotZ (Mathf.Lerp (originalData.angle, otherData.angle, f));
				}
				if (posSet) {
					SetPos (Vector3.Lerp (originalData.pos, otherData.pos, f));
				}
			}
		}

		/// <summary>
		/// Alpha is not read from the object; the rest alpha is always taken as 1.
		/// </summary>
		protected virtual void SaveOriginal ()
		{
			originalData.angle = transform.localEulerAngles.z ;
			originalData.pos = 1 * transform.position;
			originalData.scale = 1 * transform.localScale;
			originalData.alpha = 1;
		}

		protected virtual void InitOtherData ()
		{
			otherData.angle = transform.localEulerAngles.z;
			otherData.pos = 1 * transform.position;
			otherData.scale = 1 * transform.localScale;
			otherData.alpha = 1;
		}

		/// <summary>
		/// Resets only the properties the last Start call flagged.
		/// </summary>
		protected virtual void RestoreOriginalData ()
		{

			if (angleSet) {

				SetRotZ (originalData.angle);
			}

			if (posSet) {

				SetPos (originalData.pos);
			}
			if (scaleSet) {
				SetScale (originalData.scale);
			}
			if (alphaSet) {
				SetColor2DAlpha (originalData.alpha);
			}

		}
	}
}
