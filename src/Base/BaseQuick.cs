//****************************************************
// BaseQuick.cs
// Quick static functions
//****************************************************


using UnityEngine;

namespace Base {
    public class BaseQuick {
        //*************************************
        //--Time--

        public static string SecondsToTimeString(float time, bool showZeroDays = false, bool showZeroHours = false, bool showZeroMinutes = false, bool showMilliSeconds = false) {
            // returns a string with the format 00:00:00:000 (from largest to smalles time measure, milliseconds optional)
            string s = string.Empty;
            // Units are computed from the absolute value and the sign is added separately, so -65
            // formats as "-01:05".
            float t = Mathf.Abs(time);

            // FORMAT: [DD] [HH] [MM] [SS]

            int days = Mathf.FloorToInt(t / 86400f);
            // Each unit subtracts the larger ones already taken: 3725.5 gives 0 days, 1 hour, 2
            // minutes, 5 seconds and 500 ms.
            int hours = Mathf.FloorToInt((t - days * 86400) / 3600f);
            int minutes = Mathf.FloorToInt((t - days * 86400 - hours * 3600) / 60f);
            int seconds = Mathf.FloorToInt(t - days * 86400 - hours * 3600 - minutes * 60);
            // Milliseconds come from the fractional part and are truncated, not rounded.
            int msec = Mathf.FloorToInt((t - Mathf.FloorToInt(t)) * 1000f);


            s = time < 0 ? "-" : string.Empty;
            // Negative sign if the time is negative
            if (days > 0 || showZeroDays)
                s = s + days.ToString().PadLeft(2, '0') + ":";

            // Only Hours / Minutes / Second / Etc..
            if (days > 0 || showZeroDays || hours > 0 || showZeroHours)
                s = s + hours.ToString().PadLeft(2, '0') + ":";

            // Showing a larger unit forces every smaller one, so there are no gaps: 65 becomes
            // "01:05", 3725 becomes "01:02:05" and 5 stays "05". Days of 100 or more print three
            // digits, since PadLeft only pads and never cuts.
            if (days > 0 || showZeroDays || hours > 0 || showZeroHours || minutes > 0 || showZeroMinutes)
                s = s + minutes.ToString().PadLeft(2, '0') + ":";

            s += seconds.ToString().PadLeft(2, '0');

            if (showMilliSeconds)
                s = s + "." + msec.ToString().PadLeft(3, '0');

            return s;
        }

        //*************************************
        //--Transitions--

        public static float ShowAllWithTransition(GameObject parent = null) {
            float longest = 0;
            float curTime = 0;
            // FindObjectsOfType returns only active objects, and IsChildOf is true for parent
            // itself, so parent and its active descendants are both included.
            GameObject[] objs = GameObject.FindObjectsOfType<GameObject>();

            foreach (GameObject g in objs) {
                if (parent == null || g.transform.IsChildOf(parent.transform)) {
                    curTime = g.TransitionIn();
                    longest = Mathf.Max(longest, curTime);
                }
            }

            // Returns the largest value any TransitionIn call returned, or 0 when nothing matched.
            return longest;
        }
        
        public static float RemoveAllWithTransition(GameObject parent = null, bool destroy = false) {
            float longest = 0;
            float curTime = 0;
            GameObject[] objs = GameObject.FindObjectsOfType<GameObject>();


            foreach (GameObject g in objs) {
                if (parent == null || g.transform.IsChildOf(parent.transform)) {
                    curTime = g.RemoveWithTransition(true, destroy);
                    longest = Mathf.Max(longest, curTime);
                }
            }
            // Uses the same scan as ShowAllWithTransition; destroy is passed through, and the
            // largest returned value comes back.
            return longest;
        }


        //*************************************
        //--Camera--

        public static Vector2 GetCameraWorldSize(Camera cam) {
            // Only implemented for orthographic cams that look at z=0 plane
            if (cam.orthographic)
                return new Vector2(cam.orthographicSize * cam.aspect * 2, cam.orthographicSize * 2);

            // Perspective cameras give zero; for example, orthographicSize 5 and aspect 16/9 give
            // about 17.78 by 10 world units.
            return Vector2.zero;
        }

        public static Vector2 GetCameraWorldHalfSize(Camera cam) {
            // Only implemented for orthographic cams that look at z=0 plane
            if (cam.orthographic)
                return new Vector2(cam.orthographicSize * cam.aspect, cam.orthographicSize);

            return Vector2.zero;
        }

        /// <summary>
        /// Edges are the camera position plus or minus the half size, e.g. camera x 2 with half
        /// width 8.89 gives left -6.89; for a perspective camera each edge equals the camera
        /// position.
        /// </summary>
        public static float GetCameraWorldLeft(Camera cam) {
            return (cam.transform.position.x - GetCameraWorldHalfSize(cam).x);
        }

        public static float GetCameraWorldRight(Camera cam) {
            return (cam.transform.position.x + GetCameraWorldHalfSize(cam).x);
        }

        public static float GetCameraWorldBottom(Camera cam) {
            return cam.transform.position.y - GetCameraWorldHalfSize(cam).y;
        }

        public static float GetCameraWorldTop(Camera cam) {
            return cam.transform.position.y + GetCameraWorldHalfSize(cam).y;
        }
    }
}
