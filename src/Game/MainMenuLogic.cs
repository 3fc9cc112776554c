/*
 * Drives the main menu. Buttons open the quick, versus or credits panel. Picking a mode stores it
 * in StateManager, then goes through a one-time social sign-in prompt before GoToLevel shows the
 * loading panel and loads the next scene.
 */
namespace Game {
	using UnityEngine;
	using Base;

	public class MainMenuLogic : BaseSceneLogic {
		public GameObject versusPanel;
		public GameObject quickPanel;
		public GameObject creditsPanel;
		public GameObject loadingPanel;
		public GameObject socialAndroidPanel;

		/// <summary>
		/// Every Show method calls this first, so at most one of the three panels transitions in.
		/// </summary>
		void HidePanels() {
			versusPanel.GetComponent<BaseTransitionUI>().StartTransitionOut();
			quickPanel.GetComponent<BaseTransitionUI>().StartTransitionOut();
			creditsPanel.GetComponent<BaseTransitionUI>().StartTransitionOut();
		}

		void Start() {
			HidePanels();
			SoundManager.instance.PlayMenuMusic();

			AdManager adManager = AdManager.instance;
			SocialManager socialManager = SocialManager.instance;
		}

		void Update () {
			// On Android the back button arrives as Escape, so it also quits.
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Exit();
			}
		}

		public void Story() {
			StateManager.instance.gameMode = GameMode.Story;
			ShowSocialsPanel();
		}

		public void ShowQuickPlayPanel() {
			HidePanels();
			quickPanel.GetComponent<BaseTransitionUI>().StartTransitionIn();
		}

		public void QuickPlay(int num) {
			StateManager.instance.gameMode = GameMode.Quick;
			StateManager.instance.gameNum = num;
			ShowSocialsPanel();
		}

		public void ShowVersusPanel() {
			HidePanels();
			versusPanel.GetComponent<BaseTransitionUI>().StartTransitionIn();
		}

		public void ShowCreditsPanel() {
			HidePanels();
			creditsPanel.GetComponent<BaseTransitionUI>().StartTransitionIn();
		}

		public void HideCreditsPanel() {
			HidePanels();
		}

		public void Versus(int num) {
			StateManager.instance.gameMode = GameMode.Versus;
			StateManager.instance.gameNum = num;
			ShowSocialsPanel();
		}

		public void Exit() {
			Application.Quit();
		}

		/// <summary>
		/// Deleting every key also removes ShowedSocialRequest, so the sign-in prompt appears again
		/// on the next mode choice.
		/// </summary>
		public void ResetData() {
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}

		public void ShowAchievements() {
			SocialManager.instance.ShowAchievements();
		}

		public void ShowLeaderBoards() {
			SocialManager.instance.ShowLeaderBoards();
		}

		void ShowSocialsPanel() {
			// The key is written before any sign-in attempt, so the prompt shows at most once.
			if (!PlayerPrefs.HasKey("ShowedSocialRequest")) {
				PlayerPrefs.SetInt("ShowedSocialRequest", 1);

				if (Application.platform == RuntimePlatform.Android) {
					// On Android the panel's buttons decide through ActivateSocials, iOS
					// authenticates at once, and other platforms go straight on.
					socialAndroidPanel.GetComponent<BaseTransitionUI>().StartTransitionIn();
				} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
					SocialManager.instance.Authenticate(GoToLevel);
				} else {
					GoToLevel();
				}
			} else {
				GoToLevel();
			}
		}

		/// <summary>
		/// Called from the Android social panel. It closes the panel, then authenticates with
		/// GoToLevel as the callback, or loads directly.
		/// </summary>
		public void ActivateSocials(bool activate) {
			socialAndroidPanel.GetComponent<BaseTransitionUI>().StartTransitionOut();
			if (activate) {
				SocialManager.instance.Authenticate(GoToLevel);
			} else {
				GoToLevel();
			}
		}

		void GoToLevel() {
			loadingPanel.GetComponent<BaseTransitionUI>().StartTransitionIn();
			// Story mode loads the "Map" scene and every other mode loads "Level". The lambda
			// passed in hides the loading panel again.
			StateManager.instance.LoadScene(StateManager.instance.gameMode == GameMode.Story ? "Map" : "Level", true, true, 
				(() => loadingPanel.GetComponent<BaseTransitionUI>().StartTransitionOut()), 0.5f, 0.5f, false);
		}
	}
}
