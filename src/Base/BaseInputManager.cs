/*
 * Tracks registered input listeners and, on a frame after the shared static flag is raised, drops
 * those marked for removal and sets topGroup to the highest inputGroup among listeners that can
 * currently receive input.
 */
using Base;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Manage the input response. Must be inherited and also have its object copy.
    /// </summary>
    public abstract class BaseInputManager<T> : BaseSingleton<T> where T : BaseInputManager<T>
    {
        public static bool inputListenerChanged = false;
        public int topGroup = 0;
        [HideInInspector]
        public bool uiClicked;
        protected List<BaseInputListener> inputList = new List<BaseInputListener>();
        /// <summary>
        /// The new listener only counts toward topGroup once inputListenerChanged is next set true.
        /// </summary>
        public virtual void AddInputListener(BaseInputListener l)
        {
            inputList.Add(l);
        }
        protected virtual void Update()
        {
            if (inputListenerChanged)
            {
                // Starts from 0, so negative groups never lower it; e.g. receivable groups 2 and 3
                // plus a non-receiving 5 give 3.
                topGroup = 0;
                for (int i = 0; i < inputList.Count; i++)
                {
                    BaseInputListener inputListener = inputList[i];
                    if (inputListener.toRemove)
                    {
                        inputList.Remove(inputListener);
                        // Step back so the element shifted into this slot is not skipped.
                        i--;
                    }
                    else
                    {
                        if (inputListener.CanReceiveInput())
                        {
                            if (inputListener.inputGroup > topGroup)
                            {
                                topGroup = inputListener.inputGroup;
                            }
                        }
                    }
                }
                inputListenerChanged = false;
            }
        }
    }
}
