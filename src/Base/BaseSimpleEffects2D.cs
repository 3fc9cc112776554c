//*************************************
// BaseSimpleEffects2D.cs
//
// class to  do basic effects to 2d objects, in the XY plane.
// NOT SCALE TEXT OR ETC
// syntax:
//      gameObject.SimpleEffect(type, count, time)
// count = 0 will keep the effect running until called StopEffect
// color of an entity can only be changed if it has a sprite renderer
//
//*************************************

using UnityEngine;

namespace Base {
    /// <summary>
    /// Runs one effect at a time in the XY plane: StartEffect saves z rotation, XY position, XY
    /// scale and alpha, Update steps the chosen effect, and Stop restores what that effect flagged.
    /// </summary>
    public class BaseSimpleEffects2D : BaseMonoBehaviour {
        public enum EffectType {
            fadeout,
            fadein,
            flash,
            pulse,
            spin,
            shake,
        }

        public bool autoStart;
        public EffectType autoStartEffect;
        public int autoStartCount = 1;
        public float autoStartTime = 1f;
        /// <summary>
        /// Only the z rotation is saved; x and y are not kept.
        /// </summary>
        protected float originalAngle = 0;
        /// <summary>
        /// The Vector3 defaults convert to Vector2, dropping z.
        /// </summary>
        protected Vector2 originalPos = Vector3.zero;
        protected Vector2 originalScale = Vector3.one;
        protected float originalAlpha = 1;
        /// <summary>
        /// Remaining cycles for flash, pulse and spin; 0 at start means the effect never ends on
        /// its own.
        /// </summary>
        protected int count;
        protected bool infinite;
        protected bool first;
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
            // Runs the configured effect once on the first frame, with no end callback.
            if (autoStart)
                StartEffect(autoStartEffect, autoStartCount, autoStartTime);
        }

        //*************************************
        //--Methods--

        public static BaseSimpleEffects2D StartEffect(GameObject g, EffectType type, int count, float time, System.Action endFunction = null) {
            BaseSimpleEffects2D fx = g.GetComponent<BaseSimpleEffects2D>();

            // Adds the component only when it is missing; an existing one has its running effect
            // stopped and restored by StartEffect.
            if (fx == null)
                fx = g.AddComponent<BaseSimpleEffects2D>();

            fx.StartEffect(type, count, time, endFunction);

            return fx;
        }

        public virtual void StartEffect(EffectType type, int count, float time, System.Action endFunction = null) {
            // Restoring the old effect before saving keeps mid-effect values, such as a shrunk
            // scale, from becoming the new originals.
            Stop();
            SaveOriginal();
            effectType = type;
            this.count = count;
            this.time = time;
            // Count 0 sets infinite; shake then gets remainingTime 0 but keeps running because of
            // the flag.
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
                // When the object is already invisible, it fades in toward alpha 1 rather than
                // toward 0.
                if (GetColor2DAlpha() <= 0)
                    originalAlpha = 1; // stop the y=0 function
                SetColor2DAlpha(0, false);
                break;
            case EffectType.fadeout:
                alphaSet = true;
                remainingTime = time;
                break;
            case EffectType.flash:
                alphaSet = true;
                // This is the half-cycle length: a flash or pulse with time 1 spends 0.5 s dimming
                // or growing and 0.5 s coming back.
                remainingTime = time / 2f;
                break;
            case EffectType.pulse:
                scaleSet = true;
                remainingTime = time / 2f;
                break;
            case EffectType.shake:
                posSet = true;
                remainingTime = time * count;
                break;
            case EffectType.spin:
                angleSet = true;
                remainingTime = time;
                break;
            }
        }

        protected virtual void Update() {
            if (onEffect) {
                // Subtracting first means the frame that reaches 0 takes the finishing branch.
                remainingTime -= useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
                switch (effectType) {
                case EffectType.fadein:
                    if (remainingTime > 0) {
                        SetColor2DAlpha(GetColor2DAlpha() + (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / time));
                    } else {
                        Stop();
                        if (endFunc != null) endFunc();
                    }
                    break;
                case EffectType.fadeout:
                    if (remainingTime > 0) {
                        SetColor2DAlpha(GetColor2DAlpha() - (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / time));
                    } else {
                        // With the saved alpha zeroed, the restore in Stop keeps the object
                        // invisible.
                        originalAlpha = 0; // stop the y=original function
                        Stop();
                        if (endFunc != null) endFunc();
                    }
                    break;
                case EffectType.flash:
                    if (remainingTime <= 0) {
                        // The dimming half ends at exactly half the original alpha and the
                        // brightening half at the original, and only the latter uses up a count,
                        // so count 3 makes three full flashes.
                        if (first)
                            SetColor2DAlpha(originalAlpha / 2f);
                        else {
                            SetColor2DAlpha(originalAlpha);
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
                        // The rate is originalAlpha / time per second, e.g. alpha 0.6 and time 2
                        // move 0.3 per second, which is 0.3 per one-second half.
                        float step = (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / 2f / (time / 2f));
                        SetColor2DAlpha(GetColor2DAlpha() + (first ? -step : step));
                    }
                    break;
                case EffectType.pulse:
                    if (remainingTime <= 0) {
                        // Scale snaps to 9/8 of the original after growing and back to the
                        // original after shrinking, which clears per-frame drift.
                        if (first)
                            SetScaleXY(originalScale * 9f / 8);
                        else {
                            SetScaleXY(originalScale);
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
                        // The per-second step is originalScale / 8 over time / 2; scale (2, 2)
                        // with time 1 grows by 0.5 per second to (2.25, 2.25).
                        Vector2 step = (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime)  * (originalScale / 8f / (time / 2f));
                        SetScaleXY(first ? step : -step, true);
                    }
                    break;
                case EffectType.shake:
                    // One random value between -0.01 and 0.01 moves both x and y by the same
                    // amount each frame around the saved position.
                    if (remainingTime > 0 || infinite)
                        SetPosXY(originalPos + Vector2.one * ((Random.value * .02f) - .01f));
                    else {
                        Stop();
                        if (endFunc != null) endFunc();
                    }
                    break;
                case EffectType.spin:
                    if (remainingTime <= 0) {
                        // Each turn ends back at the saved z angle and uses up one count.
                        SetRotZ(originalAngle);
                        --count;
                        if (count > 0 || infinite) {
                            remainingTime = time;
                        } else { // your done
                            Stop();
                            if (endFunc != null) endFunc();
                        }
                    } else {
                        // Unlike an absolute angle, this adds 360 / time degrees per second to the
                        // current z, e.g. time 2 gives 180 degrees per second; frame-time
                        // leftovers are removed by the snap at the end of the turn.
                        SetRotZ(transform.localEulerAngles.z + (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * 360 / time);
                    }
                    break;
                }
            }
        }

        protected virtual void SaveOriginal() {
            // Position and scale are kept as Vector2, so their z values are not saved.
            originalAngle = transform.localEulerAngles.z;
            originalPos = transform.position * 1;
            originalScale = transform.localScale * 1;
            originalAlpha = GetColor2DAlpha();
            onEffect = true;
        }

        protected virtual void RestoreOriginal() {
            // The restore writes x and y rotation as 0, not the values they had before the effect.
            if (angleSet)
                transform.localEulerAngles = new Vector3(0f, 0f, originalAngle);

            if (posSet)
                SetPosXY(originalPos);

            if (scaleSet)
                SetScaleXY(originalScale);

            // Alpha is written back only for fade and flash effects.
            if (alphaSet)
                SetColor2DAlpha(originalAlpha);
        }

        public virtual void Stop() {
            // A second Stop is a no-op, and Stop does not invoke the end callback.
            if (onEffect) {
                RestoreOriginal();
                onEffect = false;
            }
        }
    }
}
