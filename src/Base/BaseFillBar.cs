using UnityEngine;

namespace Base {
    //*************************************
    /*
        BaseFillBar.cs
        
        Base Class for filling bars, not tied to anything
        
        GameObject.AddComponent<BaseFillBar>();
     */
    //*************************************
    public class BaseFillBar : BaseMonoBehaviour {
        protected GameObject follow;
        protected Vector3 followOffset;
        protected GameObject parent;
        protected float _percent = 1;

        //*************************************
        //--Public Methods--

        
        [HideInInspector]
        public float percent {
            get { return _percent; }
            set {
                _percent = value;
                UpdatePercent();
            }
        }

        protected virtual void Awake() {
            parent = gameObject.transform.parent.gameObject;
        }

        protected virtual void UpdatePercent() {
            _percent = Mathf.Clamp(_percent, 0, 1);
            // To work properly, just scale the bar and orientate the origin to the left.
            SetScaleX(_percent);
        }

        protected virtual void UpdatePosition() {
            if (follow != null)
                parent.transform.position = follow.transform.position + followOffset;

        }
        
        public virtual void SetParent(GameObject g) {
            parent.transform.parent = g.transform;
        }

        
        public virtual void FollowObject(GameObject g, Vector3 offset) {
            // Make the health bar follow the given object. Actual position follow is in Update().
            follow = g;
            followOffset = offset;
        }


        protected virtual void Update() {
            UpdatePosition();
            // keep Billboard to the camera
            parent.transform.localRotation = Camera.main.transform.localRotation;

        }
                
        public virtual void Show(bool s) {
            // Make the healthbar appear or disappear.
            parent.SetActive(s);
            if (s)
                UpdatePosition();
        }

        public virtual void Delete() {
            // The healthbar should always be parented directly to the World.
            // So destroying it directly will not cause better cleanup.
            Destroy(parent);
        }
    }
}
