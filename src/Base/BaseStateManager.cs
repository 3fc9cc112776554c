/*
 * Keeps pause state and a shared key-value store, and loads scenes in the background with a
 * controlled handover. LoadScene starts an async load held back from activation and passes its
 * options to WaitForSceneToLoad, which waits a minimum time, polls until loading reaches 0.9, runs
 * the caller's callback and the exit transition, then waits again and lets the scene activate.
 * Only one load is tracked at a time, through sceneLoading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Base
{
    using UnityEngine;
    /// <summary>
    /// Manage the game state. Must be inherited and also have its object copy.
    /// </summary>
    public abstract class BaseStateManager<T> : BaseSingleton<T> where T : BaseStateManager<T>
    {
        /// <summary>
        /// Carries all load options because StartCoroutine by name accepts a single parameter.
        /// </summary>
        protected class SceneChangeData
        {
            public AsyncOperation asyncOperation;
            public bool removeCurrentScene = true;
            public bool removeWithTransition = true;
            public System.Action onLoadFunction;
            public float waitAfterLoaded;
            public float minLoadTime;
            public bool useScaledTime;
            public SceneChangeData(AsyncOperation asyncOperation, bool removeCurrentScene, bool removeWithTransition, System.Action onLoadFunction, float waitAfterLoaded, float minLoadTime, bool useScaledTime)
            {
                this.asyncOperation = asyncOperation;
                this.removeCurrentScene = removeCurrentScene;
                this.removeWithTransition = removeWithTransition;
                this.onLoadFunction = onLoadFunction;
                this.waitAfterLoaded = waitAfterLoaded;
                this.minLoadTime = minLoadTime;
                this.useScaledTime = useScaledTime;
            }
        }
        public bool paused = false;
        public Dictionary<string, object> stateData = new Dictionary<string, object>();
        private float unpausedTimeScale = 1;
        private AsyncOperation sceneLoading;
        public virtual void Pause(bool p)
        {
            // Acting only on a change keeps a second Pause(true) from saving 0 as the scale to
            // restore.
            if (p != paused)
            {
                paused = p;
                if (paused)
                {
                    // Saves the current scale, e.g. 0.5 for slow motion, so unpausing returns to
                    // it rather than to 1.
                    unpausedTimeScale = Time.timeScale;
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = unpausedTimeScale;
                }
            }
        }
        /// <summary>
        /// Toggle the pause state.
        /// </summary>
        public virtual void TogglePause()
        {
            Pause(!paused);
        }
        /// <summary>
        /// Load a scene with more options like destroying the last scene and initialize something before showing the new scene. It uses Unity's AsyncOperation, which will load the scene in the background and, when it's done, continues with the transition.
        /// A call while an earlier scene is still loading is ignored, since that load holds back any other until it is activated.
        /// </summary>
        public virtual void LoadScene(string sceneName, bool removeCurrentScene, bool removeWithTransition, System.Action onLoadFunction, float waitAfterLoaded, float minLoadTime, bool useScaledTime = false)
        {
            if (sceneLoading != null && !sceneLoading.isDone)
            {
                return;
            }
            StopCoroutine("WaitForSceneToLoad");
            // Single mode replaces the loaded scenes; Additive keeps them alongside the new one.
            AsyncOperation async = SceneManager.LoadSceneAsync(sceneName, removeCurrentScene ? LoadSceneMode.Single : LoadSceneMode.Additive);
            sceneLoading = async;
            // With activation held, Unity stops progress at 0.9 until this flag is set true, which
            // is what the 0.9 check below waits for.
            async.allowSceneActivation = false;
            SceneChangeData sceneChangeData = new SceneChangeData(async, removeCurrentScene, removeWithTransition, onLoadFunction, waitAfterLoaded, minLoadTime, useScaledTime);
            StartCoroutine("WaitForSceneToLoad", sceneChangeData);
        }
        protected virtual IEnumerator WaitForSceneToLoad(SceneChangeData sceneChangeData)
        {
            // Scaled waits stall while Time.timeScale is 0, as when paused, so unscaled time is
            // the default.
            if (sceneChangeData.useScaledTime)
            {
                yield return new WaitForSeconds(sceneChangeData.minLoadTime);
            }
            else
            {
                yield return new WaitForSecondsRealtime(sceneChangeData.minLoadTime);
            }
            while (true)
            {
                if (sceneChangeData.asyncOperation.progress >= 0.9f)
                {
                    if (sceneChangeData.onLoadFunction != null)
                    {
                        // The callback runs before the new scene activates, while the current
                        // scene is still loaded.
                        sceneChangeData.onLoadFunction();
                    }
                    float time = 0;
                    if (sceneChangeData.removeCurrentScene && sceneChangeData.removeWithTransition)
                    {
                        // Starts the exit transition only when the current scene is being
                        // replaced, and keeps the returned duration as a wait time.
                        time = BaseQuick.RemoveAllWithTransition(null, false);
                    }
                    if (sceneChangeData.useScaledTime)
                    {
                        // Waits the longer of the two; e.g. a 0.5 s transition with
                        // waitAfterLoaded 1 gives a 1 s wait.
                        yield return new WaitForSeconds(Mathf.Max(time, sceneChangeData.waitAfterLoaded));
                    }
                    else
                    {
                        yield return new WaitForSecondsRealtime(Mathf.Max(time, sceneChangeData.waitAfterLoaded));
                    }
                    sceneChangeData.asyncOperation.allowSceneActivation = true;
                    break;
                }
                // Polls every 0.1 s until the load reaches the ready point.
                if (sceneChangeData.useScaledTime)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    yield return new WaitForSecondsRealtime(0.1f);
                }
            }
        }
    }
}
