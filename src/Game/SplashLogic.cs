/*
 * Stops the screen from dimming, then asks StateManager to load the main menu scene.
 */
using UnityEngine;


using Base;

namespace Game
{
    public class SplashLogic : MonoBehaviour
    {
        private void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            StateManager.instance.LoadScene("MainMenu", true, true, null, 1.5f, 4f, true);
        }
    }
}
