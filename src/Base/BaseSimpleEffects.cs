//*************************************
// BaseSimpleEffects.cs
//
// class to  do basic effects.
// syntax:
//      gameObject.SimpleEffect(type, count, time)
// count = 0 will keep the effect running until called StopEffect
// color of an entity can only be changed if it has a sprite/mesh renderer
//
//*************************************


using UnityEngine;

namespace Base {
    /// <summary>
    /// Runs one effect at a time from Update: StartEffect snapshots the transform and alpha, each
    /// frame moves them toward the effect's targets, and Stop puts back only what the current
    /// effect flagged before the end callback runs.
    /// </summary>
    public class BaseSimpleEffects : BaseMonoBehaviour {
        public enum EffectType {
            fadeout,
            fadein,
            flash,
            pulse,
            spinX,
            spinY,
            spinZ,
            shake,
        }

        public bool autoStart;
        public EffectType autoStartEffect;
        public int autoStartCount = 1;
        public float autoStartTime = 1f;
        protected Vector3 originalAngle = Vector3.zero;
        protected Vector3 originalPos = Vector3.zero;
        protected Vector3 originalScale = Vector3.one;
        protected float originalAlpha = 1;
        /// <summary>
        /// Cycles left for flash, pulse and spin; 0 at start means the effect runs until Stop.
        /// </summary>
        protected int count;
        protected bool infinite;
        /// <summary>
        /// For flash and pulse, true is the first half of a cycle (dimming or growing) and false is
        /// the second half.
        /// </summary>
        protected bool first;
        /// <summary>
        /// Counts down each frame; reaching 0 or less ends the current half, the current turn or
        /// the whole effect.
        /// </summary>
        protected float remainingTime;
        protected float time;
        protected System.Action endFunc;
        protected bool onEffect;
        protected EffectType effectType;
        protected bool posSet, alphaSet, angleSet, scaleSet;  /// Used to know what originals we need to restore after the effect is done.
        public bool useScaledTime = true;

        //*************************************
        //--Unity Methods--

        protected virtual void Start() {
            // Runs the configured effect once on the first frame, without an end callback.
            if (autoStart)
                StartEffect(autoStartEffect, autoStartCount, autoStartTime);
        }

        //*************************************
        //--Methods--

        public static BaseSimpleEffects StartEffect(GameObject g, EffectType type, int count, float time, System.Action endFunction = null) {
            BaseSimpleEffects fx = g.GetComponent<BaseSimpleEffects>();

            // Reuses an existing component, so starting an effect through here cancels and
            // restores whatever effect was running.
            if (fx == null)
                fx = g.AddComponent<BaseSimpleEffects>();

            fx.StartEffect(type, count, time, endFunction);

            return fx;
        }

        public virtual void StartEffect(EffectType type, int count, float time, System.Action endFunction = null) {
            // Stop must come before SaveOriginal so a running effect is restored first; otherwise
            // a half-faded alpha or a shaken position would be saved as the original.
            Stop();
            SaveOriginal();
            effectType = type;
            this.count = count;
            this.time = time;
            infinite = (count == 0);
            first = true;
            endFunc = endFunction;
            alphaSet = false;
            posSet = false;
            scaleSet = false;
            angleSet = false;

            switch (effectType) {
            case EffectType.fadein:
                alphaSet = true;
                remainingTime = time;
                // A fully transparent object fades in to alpha 1 instead of to its own alpha of 0.
                if (GetColorAlpha() <= 0)
                    originalAlpha = 1; // stop the y=0 function
                SetColorAlpha(0, false);
                break;
            case EffectType.fadeout:
                alphaSet = true;
                remainingTime = time;
                break;
            case EffectType.flash:
                alphaSet = true;
                // Flash and pulse spend time / 2 on each half, so one full cycle lasts time.
                remainingTime = time / 2f;
                break;
            case EffectType.pulse:
                scaleSet = true;
                remainingTime = time / 2f;
                break;
            case EffectType.shake:
                posSet = true;
                // Shake has no cycles, so it lasts time * count seconds; with count 0 this is 0,
                // and the infinite flag keeps it running.
                remainingTime = time * count;
                break;
            case EffectType.spinX:
                angleSet = true;
                remainingTime = time;
                break;
            case EffectType.spinY:
                angleSet = true;
                remainingTime = time;
                break;
            case EffectType.spinZ:
                angleSet = true;
                remainingTime = time;
                break;
            }
        }

        protected virtual void Update() {
            if (onEffect) {
                // Time is subtracted before the checks, so the frame that crosses 0 runs the end
                // step instead of another increment.
                remainingTime -= useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
                switch (effectType) {
                case EffectType.fadein:
                    if (remainingTime > 0) {
                        // Adds originalAlpha / time per second, e.g. a target of 0.8 over 2 s adds
                        // 0.4 per second; the restore in Stop then sets the exact target.
                        SetColorAlpha(GetColorAlpha() + (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / time));
                    } else {
                        Stop();
                        if (endFunc != null) endFunc();
                    }
                    break;
                case EffectType.fadeout:
                    if (remainingTime > 0) {
                        SetColorAlpha(GetColorAlpha() - (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / time));
                    } else {
                        // Zeroing the saved alpha makes the restore in Stop leave the object
                        // transparent instead of snapping it back.
                        originalAlpha = 0; // stop the y=original function
                        Stop();
                        if (endFunc != null) endFunc();
                    }
                    break;
                case EffectType.flash:
                    if (remainingTime <= 0) {
                        // Each half ends by snapping to an exact alpha: half of the original after
                        // dimming and the full original after brightening. Only the brightening
                        // half counts down.
                        if (first)
                            SetColorAlpha(originalAlpha / 2f);
                        else {
                            SetColorAlpha(originalAlpha);
                            --count;
                        }

                        if (count > 0 || infinite) {
                            first = !first;
                            remainingTime = time / 2f;
                        } else { // your done
                            Stop();
                            if (endFunc != null) endFunc();
                        }
                    } else {
                        // Moves originalAlpha / 2 over time / 2 seconds, e.g. alpha 1 and time 1
                        // change by 1 per second and reach 0.5 in half a second.
                        float step = (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / 2f / (time / 2f));
                        SetColorAlpha(GetColorAlpha() + (first ? -step : step));
                    }
                    break;
                case EffectType.pulse:
                    if (remainingTime <= 0) {
                        // Follows the same two-half pattern as flash, but on scale, snapping to
                        // 9/8 of the original after growing and back to the original after
                        // shrinking.
                        if (first)
                            SetScale(originalScale * 9f / 8);
                        else {
                            SetScale(originalScale);
                            --count;
                        }

                        if (count > 0 || infinite) {
                            first = !first;
                            remainingTime = time / 2f;
                        } else { // your done
                            Stop();
                            if (endFunc != null) endFunc();
                        }
                    } else {
                        // The per-second rate is an eighth of the original scale over time / 2:
                        // scale 1 and time 1 give 0.25 per second, or 0.125 per half.
                        Vector3 step = (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime)  * (originalScale / 8f / (time / 2f));
                        SetScale(first ? step : -step, true);
                    }
                    break;
                case EffectType.shake:
                    // Each frame, one random offset between -0.01 and 0.01 is added equally to x,
                    // y and z of the saved position, so the object jitters along a diagonal.
                    if (remainingTime > 0 || infinite)
                        SetPos(originalPos + Vector3.one * ((Random.value * .02f) - .01f));
                    else {
                        Stop();
                        if (endFunc != null) endFunc();
                    }
                    break;
                case EffectType.spinX:
                    if (remainingTime <= 0) {
                        // A turn ends by snapping back to the saved angles and counting one turn.
                        SetRot(originalAngle);
                        --count;
                        if (count > 0 || infinite) {
                            remainingTime = time;
                        } else { // your done
                            Stop();
                            if (endFunc != null) endFunc();
                        }
                    } else {
                        // The x angle goes from 0 to 360 over each turn based on elapsed time,
                        // without adding originalAngle.x; time 2 with 0.5 left gives 270 degrees.
                        SetRot((time - remainingTime) * 360 / time, originalAngle.y, originalAngle.z);
                    }
                    break;
                case EffectType.spinY:
                    if (remainingTime <= 0) {
                        SetRot(originalAngle);
                        --count;
                        if (count > 0 || infinite) {
                            remainingTime = time;
                        } else { // your done
                            Stop();
                            if (endFunc != null) endFunc();
                        }
                    } else {
                        // Works as spinX does, but on the y axis.
                        SetRot(originalAngle.x, (time - remainingTime) * 360 / time, originalAngle.z);
                    }
                    break;
                case EffectType.spinZ:
                    if (remainingTime <= 0) {
                        SetRot(originalAngle);
                        --count;
                        if (count > 0 || infinite) {
                            remainingTime = time;
                        } else { // your done
                            Stop();
                            if (endFunc != null) endFunc();
                        }
                    } else {
                        SetRot(originalAngle.x, originalAngle.y, (time - remainingTime) * 360 / time);
                    }
                    break;
                }
            }
        }
        
        protected virtual void SaveOriginal() {
            originalAngle = transform.localEulerAngles * 1;
            // Position is saved from world space, while angle and scale are saved from local
            // values.
            originalPos = transform.position * 1;
            originalScale = transform.localScale * 1;
            originalAlpha = GetColorAlpha();
            // Setting onEffect here is what makes Update start running the effect.
            onEffect = true;
        }

        protected virtual void RestoreOriginal() {
            // Only the properties flagged by the current effect are written back, so a spin leaves
            // alpha and scale as they are.
            if (angleSet)
                SetRot(originalAngle);
            if (posSet)
                SetPos(originalPos);
            if (scaleSet)
                SetScale(originalScale);
            if (alphaSet)
                SetColorAlpha(originalAlpha);
        }

        public virtual void Stop() {
            // Calling Stop when no effect runs does nothing, and Stop never calls the end
            // callback, so stopping from outside skips it.
            if (onEffect) {
                RestoreOriginal();
                onEffect = false;
            }
        }
    }
}
