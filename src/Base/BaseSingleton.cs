using UnityEngine;

namespace Base
{
    /// <summary>
    /// A MonoBehaviour that can't be destroyed when a new scene is loaded. It also ensures that there is only one instance on the scene.
    /// </summary>
    public abstract class BaseSingleton<T> : BaseMonoBehaviour where T : BaseMonoBehaviour
    {
        protected static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        _instance = go.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }
        /// <summary>
        /// It must be used when inheriting and overriding, so the instance can be set when this single instance (script) is first used.
        /// </summary>
        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
