//*************************************
// BaseFloatingText2D.cs
//
// Class to show a floating text
// Speed is in worldUnits / second
// Waits waitTime seconds after creation.
// Call BaseExtensions.RemoveWithTransition to quickly fadeout and delete!
//
// Add BaseTransition2D for fading knowledge
// Add BaseSimpleEffects2D for extra BaseSimpleEffects
//*************************************


using UnityEngine;

namespace Base {
    public class BaseFloatingText2D : BaseMonoBehaviour {
        public string text = string.Empty;
        public int fontSize = 10;
        public Color color = Color.white;
        public float speedX = 0;
        public float speedY = 3f;
        public float waitStartTime = 0f;
        public float waitEndTime = 0.5f;
        public float travelTime = 2f;
        public bool useScaledTime = true;
        protected bool traveling;
        protected float currentTime;
        BaseTransition2D transition;

        //*************************************
        //--Unity Methods--

        protected virtual void Start() {
            transition = GetComponent<BaseTransition2D>();

            // Set Values
            TextMesh t = GetComponent<TextMesh>();
            t.text = text;
            t.fontSize = fontSize;
            t.color = color;
        }

        protected virtual void Update() {
            if (transition != null && (transition.onTransitionIn || transition.onTransitionOut))
                return;

            currentTime += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

            if (currentTime >= waitStartTime && currentTime <= waitStartTime + travelTime && !traveling) {
                traveling = true;
                BaseTravel2D.WithSpeedInTime(gameObject, new Vector2(speedX, speedY).normalized, new Vector2(speedX, speedY).magnitude, travelTime);
            } else if (currentTime > waitStartTime + travelTime + waitEndTime)
                gameObject.RemoveWithTransition(true, true);
        }
    }

}
