/*
 * Plays a short, optionally repeating effect on a UI element by changing the CanvasGroup alpha,
 * the RectTransform scale, the z rotation or the world position each frame. StartEffect first
 * stops any running effect. It then snapshots the current values through SaveOriginal, flags the
 * one property the chosen effect touches, and arms remainingTime. Update counts that timer down
 * and advances the effect, re-arming it per half-cycle or per turn while count lasts. Every finish
 * path goes through Stop, which puts back only the flagged property and clears onEffect; on a
 * natural finish the optional callback runs afterwards. For flash, pulse, spin and shake, a count
 * of zero repeats until Stop is called.
 */
using UnityEngine;

namespace Base
{
	public class BaseSimpleEffectsUI : BaseMonoBehaviour
	{
		/// <summary>
		/// When true, effects advance by Time.deltaTime and so slow down or pause with
		/// Time.timeScale; otherwise they run on unscaled time.
		/// </summary>
		public bool useScaledTime;

		public bool autoStart;
		public BaseSimpleEffectsUI.EffectUIType autoStartEffect;
		public int autoStartCount = 1;
		public float autoStartTime = 1f;		

		/// <summary>
		/// Snapshot taken by SaveOriginal and written back by RestoreOriginal; originalAlpha also
		/// acts as the target or amplitude of the alpha effects.
		/// </summary>
		protected float originalAngle = 0f;
		protected Vector2 originalPos = Vector2.zero;
		protected float originalAlpha = 0f;
		protected Vector2 originalScale = Vector2.one;
		
		/// <summary>
		/// Repeats left; flash, pulse and spin decrement it once per full cycle.
		/// </summary>
		protected int count;
		
		protected bool infinite;
		
		/// <summary>
		/// In flash and pulse, true during the half-cycle moving away from the original value and
		/// false on the way back.
		/// </summary>
		protected bool first;
		
		/// <summary>
		/// Counts down each frame: per half-cycle for flash and pulse, per turn for spin, and over
		/// the whole run for shake and the fades.
		/// </summary>
		protected float remainingTime;
		
		protected float time;
		
		protected System.Action endFunc;
		
		protected bool onEffect;

		protected BaseSimpleEffectsUI.EffectUIType effectType;

		protected RectTransform rectTransform;
		protected CanvasGroup canvasGroup;

		/// <summary>
		/// Set by StartEffect for the current effect type, so RestoreOriginal touches only the
		/// property that effect changes.
		/// </summary>
		protected bool posChange;
		protected bool alphaChange;
		protected bool angleChange;
		protected bool scaleChange;

		protected void Awake()
		{
			InitComponents();
		}
		
		/// <summary>
		/// Also called from SaveOriginal in case an effect starts before Awake has run; a
		/// CanvasGroup is added when none exists, so alpha effects always have one.
		/// </summary>
		protected void InitComponents()
		{
			if (rectTransform == null)
			{
				rectTransform = GetComponent<RectTransform>();
			}
			
			if (canvasGroup == null)
			{
				canvasGroup = GetComponent<CanvasGroup>();
			}
			
			if (canvasGroup == null)
			{
				canvasGroup = gameObject.AddComponent<CanvasGroup>();
			}
		}

		protected void Start()
		{
			if (autoStart)
			{
				StartEffect(autoStartEffect, autoStartCount, autoStartTime);
			}			
		}

		/// <summary>
		/// Gets or adds the component on g and starts the effect there; it returns the component so
		/// the caller can Stop it later.
		/// </summary>
		public static BaseSimpleEffectsUI StartEffect(GameObject g, BaseSimpleEffectsUI.EffectUIType type, int count, float time, System.Action endFunction = null)
		{
			BaseSimpleEffectsUI simpleEffects = g.GetComponent<BaseSimpleEffectsUI>();
			
			if (simpleEffects == null)
			{
				simpleEffects = g.AddComponent<BaseSimpleEffectsUI>();
			}
			
			simpleEffects.StartEffect(type, count, time, endFunction);
			
			return simpleEffects;
		}
		
		public virtual void StartEffect(BaseSimpleEffectsUI.EffectUIType type, int count, float time, System.Action endFunction = null)
		{
			// Stop must run before the flags are cleared below, so the previous effect's property
			// is restored under its own flags before the new snapshot is taken.
			Stop();
			
			SaveOriginal();
			
			effectType = type;
			
			this.count = count;
			this.time = time;
			
			infinite = (count == 0);
			
			first = true;
			
			this.endFunc = endFunction;
			
			this.alphaChange = this.posChange = this.scaleChange = this.angleChange = false;

			switch (effectType)
			{
			case EffectUIType.fadein:
				this.alphaChange = true;
				remainingTime = time;
				// Fade in always ends fully opaque whatever the saved alpha was: alpha starts at
				// 0, and Stop restores originalAlpha = 1 at the end.
				originalAlpha = 1f;
				canvasGroup.alpha = 0;
				break;
			case EffectUIType.fadeout:
				this.alphaChange = true;
				remainingTime = time;
				break;
			case EffectUIType.flash:
				this.alphaChange = true;
				// Each flash or pulse cycle is made of two halves of time/2.
				remainingTime = time / 2;
				break;
			case EffectUIType.pulse:
				this.scaleChange = true;
				remainingTime = time / 2;
				break;
			case EffectUIType.shake:
				this.posChange = true;
				// Shake lasts count cycles of time, e.g. count 3 and time 0.5 give 1.5 seconds;
				// count 0 gives 0, so it keeps going through infinite.
				remainingTime = time * count;
				break;
			case EffectUIType.spin:
				this.angleChange = true;
				remainingTime = time;
				break;
			}
		}
		
		protected virtual void Update()
		{
			if (onEffect)
			{
				remainingTime -= (useScaledTime) ? Time.deltaTime : Time.unscaledDeltaTime;

				switch (effectType)
				{
				case EffectUIType.fadein:

					if (remainingTime > 0f)
					{
						// Rises at originalAlpha/time per second, e.g. time 2 adds 0.5 per second,
						// going from 0 to 1.
						canvasGroup.alpha += ((useScaledTime) ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / time);
					}
					else 
					{
						Stop();
						
						if (endFunc != null)
						{
							endFunc();
						}
					}

					break;

				case EffectUIType.fadeout:

					if (remainingTime > 0f)
					{
						canvasGroup.alpha -= ((useScaledTime) ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / time);
					}
					else
					{
						// Zeroing the saved alpha makes Stop's restore leave the element
						// transparent instead of snapping back to its starting alpha.
						originalAlpha = 0f;

						Stop();
						
						if (endFunc != null)
						{
							endFunc();
						}
					}

					break;

				case EffectUIType.flash:
					
					// At each half boundary alpha snaps to its exact target, dropping per-frame
					// drift: half the original after the dimming half, and the original after the
					// brightening half, which also closes one cycle.
					if (remainingTime <= 0f)
					{
						if (first)
						{
							canvasGroup.alpha = originalAlpha / 2;
						}
						else
						{
							canvasGroup.alpha = originalAlpha;
							
							count--;
						}
						
						if (((count > 0) || infinite))
						{
							first = !first;
							
							remainingTime = time / 2;
						}
						else
						{
							Stop();
							
							if (endFunc != null)
							{
								endFunc();
							}
						}
					}
					else
					{						
						// Covers originalAlpha/2 over time/2, e.g. alpha 1 and time 1 change by 1
						// per second and reach 0.5 at the midpoint.
						float adj = ((useScaledTime) ?  Time.deltaTime : Time.unscaledDeltaTime) * ((originalAlpha / 2) / (time / 2));

						canvasGroup.alpha += (first) ? -adj : adj;
					}
					
					break;
				case EffectUIType.pulse:
					if (remainingTime <= 0f)
					{
						if (first)
						{
							// The peak is 9/8 of the original scale, e.g. 1 becomes 1.125; z is
							// left as is.
							rectTransform.localScale = new Vector3(originalScale.x * 9 / 8, originalScale.y * 9 / 8, rectTransform.localScale.z);
						}
						else
						{
							rectTransform.localScale = new Vector3(originalScale.x, originalScale.y, rectTransform.localScale.z);
							
							count--;
						}
						
						if (((count > 0) || infinite))
						{
							first = !first;
							
							remainingTime = time / 2;
						}
						else
						{
							Stop();
							
							if (endFunc != null)
							{
								endFunc();
							}
						}
					}
					else
					{
						// Grows by one eighth of the original per half-cycle, so the snap at the
						// boundary lands on the 9/8 peak.
						Vector2 step = ((useScaledTime) ? Time.deltaTime : Time.unscaledDeltaTime) * (originalScale / 8 / (time / 2));
						
						rectTransform.localScale = new Vector3(rectTransform.localScale.x + ((first) ? step.x : -step.x), rectTransform.localScale.y + ((first) ? step.y : -step.y), rectTransform.localScale.z);
					}
					break;
				case EffectUIType.shake:
					if ((remainingTime > 0) || infinite)
					{
						// Each frame picks a fresh random offset of up to one unit on x and y
						// around the saved position, so offsets do not accumulate.
						rectTransform.position = new Vector3(originalPos.x + Random.value * 2 - 1, originalPos.y + Random.value * 2 - 1, rectTransform.position.z);
					}
					else
					{
						Stop();
						
						if (endFunc != null)
						{
							endFunc();
						}
					}
					break;
				case EffectUIType.spin:
					if (remainingTime <= 0f)
					{
						// After each full turn the angle snaps back to the saved value, which
						// removes drift before the next turn.
						rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, originalAngle);
						
						count--;
						
						if ((count > 0) || infinite)
						{
							remainingTime = time;
						}
						else
						{
							Stop();
							
							if (endFunc != null)
							{
								endFunc();
							}
						}
					}
					else
					{						
						// Turns 360/time degrees per second, e.g. time 2 gives 180 degrees per
						// second.
						rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, this.transform.localEulerAngles.z + (((useScaledTime) ?  Time.deltaTime : Time.unscaledDeltaTime) * 360 / time));
					}					
					break;
				}
			}		
		}
		
		/// <summary>
		/// Sets onEffect, which both Update and Stop depend on; StartEffect calls this only after
		/// Stop.
		/// </summary>
		protected virtual void SaveOriginal()
		{
			InitComponents();

			originalAngle = rectTransform.localEulerAngles.z;

			// The Vector3 is narrowed to a Vector2, so z is not saved, and restoring keeps the
			// current z.
			originalPos = 1f * rectTransform.position;
			
			originalScale = 1f * rectTransform.localScale;
			
			originalAlpha = canvasGroup.alpha;

			onEffect = true;
		}
		
		protected virtual void RestoreOriginal()
		{
			if (alphaChange)
			{
				canvasGroup.alpha = originalAlpha;
			}

			if (scaleChange)
			{
				rectTransform.localScale = new Vector3(originalScale.x, originalScale.y, rectTransform.localScale.z);
			}
			
			if (angleChange)
			{
				rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, originalAngle);
			}

			if (posChange)
			{
				rectTransform.position = new Vector3(originalPos.x, originalPos.y, rectTransform.position.z);
			}
		}
		
		/// <summary>
		/// Does nothing when no effect is running, and never calls endFunc.
		/// </summary>
		public virtual void Stop()
		{
			if (onEffect)
			{
				RestoreOriginal();
				
				onEffect = false;
			}
		}

		public enum EffectUIType
		{
			fadeout,
			fadein,
			flash,
			pulse,
			spin,
			shake
		}
	}
}
