/*
 * Animates a GameObject into and out of view by interpolating alpha, position, scale or rotation
 * between a saved resting state and an offset state. StartTransitionIn snapshots the current
 * transform as the resting state, jumps to the offset and fades up from zero. StartTransitionOut
 * snapshots the same way and heads toward the offset. Update runs whichever transition is active,
 * with out taking precedence, waiting the configured delay before easing with SmoothStep. Each
 * finish restores the resting values; a finished out also deactivates the object and may destroy
 * it, and a finished in can chain straight into an out.
 */
using UnityEngine;

namespace Base
{
	public class BaseTransition : BaseMonoBehaviour
	{
		public bool transitionInAutoStart;
		public float transitionInWait;
		public float transitionInTime = 0.5f;
		public BaseTransition.TransitionInType transitionInType;
		
		/// <summary>
		/// Read by the static helpers and Start to avoid restarting a transition that is already
		/// running.
		/// </summary>
		[HideInInspector]
		public bool onTransitionIn;
		
		public bool transitionOutAutoStart;
		public float transitionOutWait;
		public float transitionOutTime = 0.5f;
		public bool transitionOutDestroy;
		public BaseTransition.TransitionOutType transitionOutType;
		
		[HideInInspector]
		public bool onTransitionOut;

		public bool useScaledTime = true;

		/// <summary>
		/// Which properties the current transition animates; RestoreOriginalData resets only these,
		/// and both start methods reset the flags only after restoring.
		/// </summary>
		protected bool posSet;
		protected bool alphaSet;
		protected bool angleSet;
		protected bool scaleSet;

		protected float time;

		/// <summary>
		/// originalData is the resting state captured at start; otherData is the offset state the
		/// transition comes from or goes to.
		/// </summary>
		protected ObjectData originalData = new ObjectData();
		protected ObjectData otherData = new ObjectData();
		
		/// <summary>
		/// Offset distance, in world units, for the directional types.
		/// </summary>
		protected float transitionMove = 10;

		/// <summary>
		/// Gets or adds the component; if a transition in is already running, the arguments are
		/// ignored and the existing component is returned.
		/// </summary>
		public static BaseTransition StartTransitionIn(GameObject g, BaseTransition.TransitionInType type, float wait, float time)
		{
			BaseTransition t = g.GetComponent<BaseTransition>();
			
			if (t == null)
			{
				t = g.AddComponent<BaseTransition>();
			}
			
			if (!t.onTransitionIn)
			{
				t.transitionInTime = time;
				t.transitionInType = type;
				t.transitionInWait = wait;
				
				t.StartTransitionIn();
			}
			
			return t;
		}
		
		public static BaseTransition StartTransitionOut(GameObject g, BaseTransition.TransitionOutType type, float wait, float time, bool destroy)
		{
			BaseTransition t = g.GetComponent<BaseTransition>();
			
			if (t == null)
			{
				t = g.AddComponent<BaseTransition>();
			}
			
			if (!t.onTransitionOut)
			{
				t.transitionOutTime = time;
				t.transitionOutType = type;
				t.transitionOutWait = wait;
				t.transitionOutDestroy = destroy;
				
				t.StartTransitionOut();
			}
			
			return t;
		}

		/// <summary>
		/// Auto start is skipped when a static helper has already begun a transition; in wins over
		/// out, and the out auto start is then chained when the in finishes.
		/// </summary>
		private void Start()
		{
			if ((!onTransitionIn) && (!onTransitionOut))
			{
				if (transitionInAutoStart)
				{
					StartTransitionIn();
				}
				else if (transitionOutAutoStart)
				{
					StartTransitionOut();
				}
			}			
		}

		private void Update()
		{
			if (onTransitionOut)
			{
				UpdateTransitionOut();
			}
			else if (onTransitionIn)
			{
				UpdateTransitionIn();
			}
		}
		
		public void StartTransitionIn()
		{
			// Also restarts when the object is inactive, even with the flag still set.
			if ((!onTransitionIn) || (!gameObject.activeSelf))
			{
				gameObject.SetActive(true);
				
				// Interrupting a transition out first puts back the resting values, so the
				// snapshot below does not capture a mid-transition state.
				if (onTransitionOut)
				{
					RestoreOriginalData();
				}
				
				transitionInAutoStart = false;
				
				onTransitionIn = true;
				
				onTransitionOut = false;
				
				SaveOriginalData();
				
				InitOtherData();
				
				otherData.alpha = 0;
				
				SetColorAlpha(0f);
				
				alphaSet = true;
				
				time = 0;
				
				posSet = scaleSet = angleSet = false;
				
				switch (transitionInType)
				{
				case TransitionInType.left:
					// The position is read after the move, so otherData holds the shifted start;
					// e.g. x 0 starts at 10 and slides left to 0.
					SetPosX(this.transform.position.x + transitionMove);

					otherData.pos.x = this.transform.position.x;

					posSet = true;
					break;
				case TransitionInType.right:
					SetPosX(this.transform.position.x - transitionMove);

					otherData.pos.x = this.transform.position.x;
					
					posSet = true;
					break;
				case TransitionInType.up:
					SetPosY(this.transform.position.y - transitionMove);

					otherData.pos.y = this.transform.position.y;
					
					posSet = true;
					break;
				case TransitionInType.down:
					SetPosY(this.transform.position.y + transitionMove);
					
					otherData.pos.y = this.transform.position.y;
					
					posSet = true;
					break;
				case TransitionInType.front:
					SetPosZ(this.transform.position.z - transitionMove);
					
					otherData.pos.z = this.transform.position.z;
					
					posSet = true;
					break;
				case TransitionInType.back:
					SetPosZ(this.transform.position.z + transitionMove);
					
					otherData.pos.z = this.transform.position.z;
					
					posSet = true;
					break;
				case TransitionInType.grow:
					// Same pattern for scale: reading after SetScale stores the zero start, so the
					// object grows from nothing.
					SetScale(0f, 0f, 0f);
					
					otherData.scale.x = this.transform.localScale.x;
					otherData.scale.y = this.transform.localScale.y;
					otherData.scale.z = this.transform.localScale.z;
					
					scaleSet = true;
					break;
				case TransitionInType.rotateX:

					// Starting one full turn back makes the interpolation spin once, e.g. 30
					// degrees runs from -330 to 30.
					otherData.angle.x = this.transform.localEulerAngles.x - 360;

					SetRotX(this.transform.localEulerAngles.x - 360);


					angleSet = true;
					break;
				case TransitionInType.rotateY:

					otherData.angle.y = this.transform.localEulerAngles.y - 360;

					SetRotY(this.transform.localEulerAngles.y - 360);
					
					angleSet = true;
					break;
				case TransitionInType.rotateZ:

					otherData.angle.z = this.transform.localEulerAngles.z - 360;

					SetRotZ(this.transform.localEulerAngles.z - 360);
	
					angleSet = true;
					break;
				}
			}
		}
		
		protected virtual void UpdateTransitionIn()
		{
			time += (useScaledTime) ? Time.deltaTime : Time.unscaledDeltaTime;
			
			// The finish check comes first, so a transitionInTime of 0 completes as soon as the
			// wait is over, without reaching the division below.
			if (time >= (transitionInWait + transitionInTime))
			{
				RestoreOriginalData();
				
				onTransitionIn = false;
				
				if (transitionOutAutoStart)
				{
					StartTransitionOut();
				}
			}
			else if (time >= transitionInWait)
			{
				// T eases from 0 to 1 over the duration; e.g. with wait 0.2 and time 0.5, at 0.45
				// seconds the fraction is 0.5 and T is 0.5.
				float T = Mathf.SmoothStep(0f, 1f, (time - transitionInWait) / transitionInTime);
				
				if (alphaSet)
				{
					SetColorAlpha(Mathf.Lerp(otherData.alpha, originalData.alpha, T));
				}
				
				if (scaleSet)
				{
					SetScale(Vector3.Lerp(otherData.scale, originalData.scale, T));
				}
				
				if (angleSet)
				{
					SetRot(Vector3.Lerp(otherData.angle, originalData.angle, T));
				}
				
				if (posSet)
				{
					SetPos(Vector3.Lerp(otherData.pos, originalData.pos, T));
				}
			}
		}
		
		public virtual void StartTransitionOut()
		{
			// Needs an active object; on an inactive one the call does nothing.
			if (!onTransitionOut && gameObject.activeSelf)
			{
				transitionOutAutoStart = false;
				
				if (onTransitionIn)
				{
					// As in StartTransitionIn, a running in is undone before the snapshot is
					// taken.
					RestoreOriginalData();
				}
				
				onTransitionOut = true;
				
				onTransitionIn = false;
				
				time = 0;
				
				alphaSet = true;
				
				posSet = scaleSet = angleSet = false;
				
				SaveOriginalData();
				
				InitOtherData();

				otherData.alpha = 0;

				switch (transitionOutType)
				{
				case TransitionOutType.left:
					// Out types name the direction of travel, e.g. left ends transitionMove units
					// to the left of where it started.
					otherData.pos.x = this.transform.position.x - transitionMove;
					
					posSet = true;
					break;
				case TransitionOutType.right:
					otherData.pos.x = this.transform.position.x + transitionMove;
					
					posSet = true;
					break;
				case TransitionOutType.up:
					otherData.pos.y = this.transform.position.y + transitionMove;
					
					posSet = true;
					break;
				case TransitionOutType.down:
					otherData.pos.y = this.transform.position.y - transitionMove;
					
					posSet = true;
					break;
				case TransitionOutType.back:
					otherData.pos.z = this.transform.position.z + transitionMove;
					
					posSet = true;
					break;
				case TransitionOutType.front:
					otherData.pos.z = this.transform.position.z - transitionMove;
					
					posSet = true;
					break;
				case TransitionOutType.shrink:
					otherData.scale = Vector3.zero;
					
					scaleSet = true;
					break;
				case TransitionOutType.rotateX:

					// Rotating out turns one full turn backwards while fading.
					otherData.angle.x = this.transform.localEulerAngles.x - 360;
					
					angleSet = true;
					break;
				case TransitionOutType.rotateY:

					otherData.angle.y = this.transform.localEulerAngles.y - 360;
					
					angleSet = true;
					break;
				case TransitionOutType.rotateZ:

					otherData.angle.z = this.transform.localEulerAngles.z - 360;
					
					angleSet = true;
					break;
				}
			}
		}
		
		protected virtual void UpdateTransitionOut()
		{
			time += (useScaledTime) ? Time.deltaTime : Time.unscaledDeltaTime;
			
			if (time >= (transitionOutTime + transitionOutWait))
			{
				// Deactivating stops further Update calls; the resting values are then restored,
				// so a later reactivation shows the object in place with alpha 1.
				gameObject.SetActive(false);
				
				RestoreOriginalData();

				onTransitionOut = false;

				if (transitionOutDestroy)
				{
					Object.Destroy(gameObject);
				}
			}
			else if (time >= transitionOutWait)
			{
				float T = Mathf.SmoothStep(0f, 1f, (time - transitionOutWait) / transitionOutTime);
				
				if (alphaSet)
				{
					SetColorAlpha(Mathf.Lerp(originalData.alpha, otherData.alpha, T));
				}
				
				if (scaleSet)
				{
					SetScale(Vector3.Lerp(originalData.scale, otherData.scale, T));
				}
				
				if (angleSet)
				{
					SetRot(Vector3.Lerp(originalData.angle, otherData.angle, T));
				}
				
				if (posSet)
				{
					SetPos(Vector3.Lerp(originalData.pos, otherData.pos, T));
				}
			}
		}
		
		protected virtual void SaveOriginalData()
		{
			originalData.angle = 1f * this.transform.localEulerAngles;
			originalData.pos = 1f * this.transform.position;
			originalData.scale = 1f * this.transform.localScale;
			// The resting alpha is fixed at 1 rather than read from the object, so every
			// transition ends at alpha 1.
			originalData.alpha = 1f;
		}
		
		protected virtual void InitOtherData()
		{
			// The offset state starts as a copy of the current values; the start methods then
			// change only the component their type moves.
			otherData.angle = 1f * this.transform.localEulerAngles;
			otherData.pos = 1f * this.transform.position;
			otherData.scale = 1f * this.transform.localScale;
			otherData.alpha = 1f;
		}

		protected virtual void RestoreOriginalData()
		{
			if (angleSet)
			{
				SetRot(originalData.angle);
			}

			if (posSet)
			{
				SetPos(originalData.pos);
			}

			if (scaleSet)
			{
				SetScale(originalData.scale);
			}

			if (alphaSet)
			{
				SetColorAlpha(originalData.alpha);
			}
		}		

		public enum TransitionInType
		{
			fade,
			left,
			right,
			down,
			up,
			front,
			back,
			grow,
			rotateX,
			rotateY,
			rotateZ
		}

		public enum TransitionOutType
		{
			fade,
			left,
			right,
			down,
			up,
			front,
			back,
			shrink,
			rotateX,
			rotateY,
			rotateZ
		}

		/// <summary>
		/// Holds world position, local angles and local scale, plus an alpha value.
		/// </summary>
		protected class ObjectData
		{
			public Vector3 angle = Vector3.zero;
			public Vector3 pos = Vector3.zero;
			public Vector3 scale = Vector3.one;
			public float alpha = 1f;
		}
	}
}
