/*
 * Shows a video ad when ads are allowed, ready and enough time has passed, and runs the caller's
 * callback after the ad closes, or at once when no ad is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

namespace Game
{
	public class AdManager : Base.BaseSingleton<AdManager>
	{
		public float lastAdTime;
		bool adsEnabled;

		void Start()
		{
			// Computed once at start, so later changes to publish_ads have no effect here.
			adsEnabled = (Application.isEditor || Application.platform == RuntimePlatform.Android  || Application.platform == RuntimePlatform.IPhonePlayer) && LevelConfig.publish_ads && Advertisement.isSupported;
		}

		public void ShowAd(System.Action finishedAd = null)
		{
			if(adsEnabled && Advertisement.isInitialized && Advertisement.IsReady() && !Advertisement.isShowing && lastAdTime >= LevelConfig.publish_adsInterval)
			{
				lastAdTime = 0f;
				StartCoroutine("WaitForAd", finishedAd);
			}
			else if(finishedAd != null)
				finishedAd();
		}

		IEnumerator WaitForAd(System.Action finishedAd)
		{
			Advertisement.Show();
			while(Advertisement.isShowing)
				yield return new WaitForSecondsRealtime(0.1f);
			if(finishedAd != null)
				finishedAd();
		}
	}
}
