/*
 * Animates a UI element in or out by fading a CanvasGroup and, by type, sliding it in from or out
 * to just beyond the camera's pixel bounds, scaling it from or to zero on x and y, or rotating it
 * a full turn about z. A Start method calls Init to fetch the RectTransform and CanvasGroup,
 * snapshots the resting pose into originalData, writes the far end into otherData, flags what
 * changes and zeroes the timer. Update then interpolates between the two with SmoothStep after the
 * wait. The group is not interactable while either transition runs and becomes interactable only
 * when an in transition finishes. Finishing an out transition deactivates the object and can
 * destroy it.
 */
using UnityEngine;
using Base;

namespace Base
{
	public class BaseTransitionUI : BaseMonoBehaviour
	{





		/// <summary>
		/// Defaults to false here, so this transition follows unscaled time unless set.
		/// </summary>
		public bool useScaledTime;

		public bool transitionInAutoStart;
		public float transitionInWait;
		public TransitionUIInType transitionInType;

		[HideInInspector]
		public bool onTransitionIn;
		public bool transitionOutAutoStart;
		public float transitionOutWait;
		public bool transitionOutDestroy;
		public TransitionUIOutType transitionOutType;

		[HideInInspector]
		public bool onTransitionOut;

		public enum TransitionUIInType
		{
			fade,
			left,
			right,
			down,
			up,
			grow,
			rotate
		}

		public enum TransitionUIOutType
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
		/// Set by the Start methods to mark which properties move. The update methods and
		/// RestoreOriginal touch only flagged ones, and alpha is flagged for every type.
		/// </summary>
		protected bool posChange;
		protected bool alphaChange;
		protected bool angleChange;
		protected bool scaleChange;

		/// <summary>
		/// Angle keeps the whole Euler vector, so x and y pass through the rotation lerp unchanged.
		/// </summary>
		protected class ObjectData
		{
			public Vector3 angle = Vector3.zero;
			public Vector3 pos = Vector3.zero;
			public Vector3 scale = Vector3.one;
			public float alpha = 1;
		}

		protected float time;

		protected CanvasGroup canvasGroup;
		protected RectTransform rectTransform;

		protected ObjectData originalData = new ObjectData();
		protected ObjectData otherData = new ObjectData();

		/// <summary>
		/// Must run before any field use. Both Start methods call it first, and the update methods
		/// are reached only after one of them. Adds a CanvasGroup if the object has none.
		/// </summary>
		protected void Init ()
		{
			rectTransform = GetComponent<RectTransform> ();
			canvasGroup = GetComponent<CanvasGroup> ();
			if (canvasGroup == null) {
				canvasGroup = gameObject.AddComponent<CanvasGroup> ();
			}
		}

		/// <summary>
		/// Get-or-add helper; it starts only when no in transition is running, otherwise it returns
		/// the existing component unchanged.
		/// </summary>
		public static BaseTransitionUI StartTransitionIn (GameObject g, TransitionUIInType type, float wait, float time)
		{
			BaseTransitionUI b = g.GetComponent<BaseTransitionUI> ();

			if (b == null) {
				b = g.AddComponent<BaseTransitionUI> ();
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
		/// Same pattern for the out direction; a running out transition keeps its own settings.
		/// </summary>
		public static BaseTransitionUI StartTransitionOut (GameObject g, TransitionUIOutType type, float wait, float time, bool destroy)
		{
			BaseTransitionUI b = g.GetComponent<BaseTransitionUI> ();
	
			if (b == null) {
				b = g.AddComponent<BaseTransitionUI> ();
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
		/// Skips auto start when a static helper has already begun a transition before Start ran.
		/// In takes precedence, and out can chain after it.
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

			// Runs unless an in transition is already playing on an active object.
			if (!onTransitionIn || !gameObject.activeSelf) {

				Init ();

				gameObject.SetActive (true);
				// Runs before SaveOriginalData and before the flags reset, so the previous
				// transition's flags undo its partial pose and the snapshot is the rest pose.
				if (onTransitionOut) {
					RestoreOriginal ();
				}
				// Input stays blocked for the whole transition and is re-enabled only when
				// UpdateTransitionIn finishes.
				canvasGroup.interactable = false;
				transitionInAutoStart = false;
				onTransitionIn = true;
				onTransitionOut = false;
				time = 0;

				SaveOriginalData ();
				InitOtherData ();

				// Overrides the saved alpha so a fade-in always ends fully opaque, even if the
				// group's alpha was lower, such as 0.
				originalData.alpha = 1;
				otherData.alpha = 0;
				canvasGroup.alpha = 0;

				alphaChange = true;
				posChange = scaleChange = angleChange = false;

				switch (transitionInType) {
				case TransitionUIInType.left:
					// Left starts past the right side: x = camera pixel width + rect width + 10,
					// e.g. 1920 + 300 + 10 = 2230, then slides to the saved x.
					rectTransform.position = new Vector3(Camera.main.pixelWidth+rectTransform.rect.width+10, rectTransform.position.y, rectTransform.position.z);
					otherData.pos.x = rectTransform.position.x;
					posChange = true;
					break;
				case TransitionUIInType.right:
					// Right starts at x = -10 - rect width.
					rectTransform.position = new Vector3(-10-rectTransform.rect.width, rectTransform.position.y, rectTransform.position.z);
					otherData.pos.x = rectTransform.position.x;
					posChange = true;
					break;
				case TransitionUIInType.up:
					// Up starts below, at y = -10 - rect height; down starts above the camera's
					// pixel height.
					rectTransform.position = new Vector3(rectTransform.position.x, -10-rectTransform.rect.height, rectTransform.position.z);
					otherData.pos.y = rectTransform.position.y;
					posChange = true;
					break;
				case TransitionUIInType.down:
					rectTransform.position = new Vector3(rectTransform.position.x, Camera.main.pixelHeight+rectTransform.rect.height+10, rectTransform.position.z);
					otherData.pos.y = rectTransform.position.y;
					posChange = true;
					break;
				case TransitionUIInType.grow:
					rectTransform.localScale = new Vector3(0,0, rectTransform.localScale.z);
					otherData.scale.x = rectTransform.localScale.x;
					otherData.scale.y = rectTransform.localScale.y;
					scaleChange = true;
					break;
				case TransitionUIInType.rotate:
					// The start angle is captured as the rest z minus 360, so the lerp sweeps one
					// full turn back to the saved angles.
					otherData.angle.z = rectTransform.localEulerAngles.z - 360;
					rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, rectTransform.localEulerAngles.z - 360);
					angleChange = true;
					break;
				}
			}



		}

		protected virtual void UpdateTransitionIn ()
		{

			// The fraction runs from 0 at the end of the wait to 1 at wait plus duration. With
			// wait 0 and time 0.5, t = 0.125 gives 0.25, which SmoothStep turns into 0.15625.
			time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
			if (time >= transitionInTime + transitionInWait) {
				// This is the only place the element becomes interactable again.
				canvasGroup.interactable = true;
				RestoreOriginal ();
				onTransitionIn = false;
				if (transitionOutAutoStart) {
					this.StartTransitionOut ();
				}
			} else if (time >= transitionInWait) {
				float f = Mathf.SmoothStep (0, 1, (time - transitionInWait) / transitionInTime);
				if (alphaChange) {

					canvasGroup.alpha = Mathf.Lerp (otherData.alpha, originalData.alpha, f);
				}
				if (scaleChange) {
					rectTransform.localScale = Vector3.Lerp (otherData.scale, originalData.scale, f);
				}
				if (angleChange) {
					rectTransform.localEulerAngles = Vector3.Lerp (otherData.angle, originalData.angle, f);
				}
				if (posChange) {
					rectTransform.position = Vector3.Lerp (otherData.pos, originalData.pos, f);
				}
			} 
		}

		public virtual void StartTransitionOut ()
		{
			// Ignored while already leaving or when inactive.
			if (!onTransitionOut && gameObject.activeSelf) {
				transitionOutAutoStart = false;
				Init ();
				if (onTransitionIn) {
					RestoreOriginal ();
				}
				canvasGroup.interactable = false;
				onTransitionOut = true;
				onTransitionIn = false;
				time = 0;
			
				SaveOriginalData ();
				InitOtherData ();

				// Fades from the group's current alpha, as stored by SaveOriginalData, down to 0.
				otherData.alpha = 0;
			
				alphaChange = true;
				posChange = scaleChange = angleChange = false;
			
				switch (transitionOutType) {
				case TransitionUIOutType.left:
					// Targets are absolute. Left ends at x = -10 - rect width and right at camera
					// pixel width + rect width + 10; up and down use the pixel height the same
					// way.
					otherData.pos.x = -10-rectTransform.rect.width;
					posChange = true;
					break;
				case TransitionUIOutType.right:
					otherData.pos.x = Camera.main.pixelWidth+rectTransform.rect.width+10;
					posChange = true;
					break;
				case TransitionUIOutType.up:
					otherData.pos.y = Camera.main.pixelHeight+rectTransform.rect.height+10;
					posChange = true;
					break;
				case TransitionUIOutType.down:
					otherData.pos.y = -10-rectTransform.rect.height;
					posChange = true;
					break;
				case TransitionUIOutType.shrink:
					// Scale z is kept from the snapshot.
					otherData.scale.x = 0;
					otherData.scale.y = 0;
					scaleChange = true;
					break;
				case TransitionUIOutType.rotate:
					otherData.angle.z = rectTransform.localEulerAngles.z - 360;
					angleChange = true;
					break;
				}
			}
		}

		protected virtual void UpdateTransitionOut ()
		{
			time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
			if (time >= transitionOutTime + transitionOutWait) {
				// Hides the element first, then resets its pose and alpha while inactive.
				gameObject.SetActive (false);
				RestoreOriginal ();
				canvasGroup.interactable = false;
				onTransitionOut = false;
				if (transitionOutDestroy) {
					Destroy (gameObject);
				}
			} else if (time >= transitionOutWait) {
				float f = Mathf.SmoothStep (0, 1, (time - transitionOutWait) / transitionOutTime);
				if (alphaChange) {
					canvasGroup.alpha = Mathf.Lerp (originalData.alpha, otherData.alpha, f);
				}
				if (scaleChange) {
					rectTransform.localScale = Vector3.Lerp (originalData.scale, otherData.scale, f);
				}
				if (angleChange) {
					rectTransform.localEulerAngles = Vector3.Lerp (originalData.angle, otherData.angle, f);
				}
				if (posChange) {
					rectTransform.position = Vector3.Lerp (originalData.pos, otherData.pos, f);
				}
			}
		}

		/// <summary>
		/// Also records the group's current alpha, which RestoreOriginal puts back after a
		/// fade-out.
		/// </summary>
		protected virtual void SaveOriginalData ()
		{
			originalData.angle = 1 * rectTransform.localEulerAngles;
			originalData.pos = 1 * rectTransform.position;
			originalData.scale = 1 * rectTransform.localScale;
			originalData.alpha = 1 * canvasGroup.alpha;
		}

		protected virtual void InitOtherData ()
		{

			otherData.angle = 1 * rectTransform.localEulerAngles;
			otherData.pos = 1 * rectTransform.position;
			otherData.scale = 1 * rectTransform.localScale;
			otherData.alpha = 1 * canvasGroup.alpha;
		}

		/// <summary>
		/// Only flagged properties are reset.
		/// </summary>
		protected virtual void RestoreOriginal ()
		{

			if (alphaChange) {
				canvasGroup.alpha = 1 * originalData.alpha;
			}
			if (scaleChange) {
				rectTransform.localScale = 1 * originalData.scale;
			}
			if (angleChange) {
				rectTransform.localEulerAngles = 1 * originalData.angle;
			}
			if (posChange) {
				rectTransform.position = 1 * originalData.pos;
			}

		}
	}
}
