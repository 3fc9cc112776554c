//*************************************
// BaseInputListener.cs
//*************************************


using UnityEngine;
using Game;

namespace Base {
    /// <summary>
    /// Registers itself with InputManager.instance in Start and raises
    /// InputManager.inputListenerChanged on every enable, disable and destroy, so each change in
    /// its active state is flagged to the manager.
    /// </summary>
    public class BaseInputListener : MonoBehaviour {
        public int inputGroup = 0;
        public bool inputEnabled = true;
        [HideInInspector]
        public bool toRemove = false;

        //*************************************
        //--Unity Methods--
        
        protected virtual void Start() {
            InputManager.instance.AddInputListener(this);
            InputManager.inputListenerChanged = true;
        }

        protected virtual void OnEnable() {
            InputManager.inputListenerChanged = true;
        }

        protected virtual void OnDisable() {
            InputManager.inputListenerChanged = true;
        }

        protected virtual void OnDestroy() {
            // Destruction only marks the listener with toRemove; it does not call the manager to
            // remove itself.
            toRemove = true;

            InputManager.inputListenerChanged = true;
        }

        //*************************************
        //--Methods--
        
        public virtual bool CanReceiveInput() {
            return inputEnabled && gameObject.activeInHierarchy && enabled;
        }

        public virtual bool ShouldReactToInput() {
            // Same checks as CanReceiveInput plus a group test: group 0 always passes, and any
            // other group must equal topGroup, so inputGroup 2 with topGroup 3 gives false.
            return inputEnabled && gameObject.activeInHierarchy && enabled && (inputGroup == 0 || inputGroup == InputManager.instance.topGroup);
        }
    }
}
