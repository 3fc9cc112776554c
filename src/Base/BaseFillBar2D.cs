using UnityEngine;
using UnityEngine.UI;

namespace Base {
    //*************************************
    /*
        BaseFillBar2D
        
        Base Class for filling bars, not tied to anything
        
        GameObject.AddComponent<BaseFillBar2D>();
     */
    //*************************************
    public class BaseFillBar2D : BaseMonoBehaviour {
        protected GameObject follow;
        protected Vector3 followOffset;
        protected GameObject parent;
        protected float _percent = 1;
        protected SpriteRenderer spriteRenderer;
        protected Image image;

        //*************************************
        //--Public Methods--


        public float percent {
            get { return _percent; }
            set {
                _percent = value;
                UpdatePercent();
            }
        }

        protected virtual void Awake() {
            parent = gameObject.transform.parent.gameObject;
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            image = GetComponentInChildren<Image>();
        }

        protected virtual void UpdatePercent() {
            _percent = Mathf.Clamp(_percent, 0, 1);

            // To work properly, just scale the bar and orientate the origin to the left.
            transform.localScale = new Vector3(_percent, 1, 1);
        }

        protected virtual void UpdatePosition() {
            if (follow != null)
                parent.transform.position = follow.transform.position + followOffset;

        }

        public virtual GameObject GetParent() {
            return parent;
        }

        public virtual void SetParent(GameObject g) {
            parent.transform.SetParent(g.transform);
        }


        public virtual void FollowObject(GameObject g, Vector2 offset) {
            // Make the health bar follow the given object. Actual position follow is in Update().
            follow = g;
            followOffset = offset;
        }


        protected virtual void Update() {
            UpdatePosition();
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

        public virtual void SetBarColor(Color c) {
            // Set bar color if possible
            if (spriteRenderer != null)
                spriteRenderer.color = c;
            if (image != null)
                image.color = c;
        }
    }
}
