/*
 * Fills a training bar from its castle's pressTime, finding that castle by playerNum once in
 * Start.
 */
namespace Game {
	using UnityEngine;
	using UnityEngine.UI;
	using Base;

	public class ProgressSlider : BaseMonoBehaviour {
		public int playerNum;
		public Image slider;
		[HideInInspector]
		public Castle castle;
		// Use this for initialization
		void Start () {
			foreach (Castle c in FindObjectsOfType<Castle>()) {
				if (c.playerNum == this.playerNum) {
					castle = c;
				}
			}
		}
		
		// Update is called once per frame
		void Update () {
			// Maps the elapsed fraction onto 0.1 to 0.85, so half of training_totalTime gives
			// 0.475.
			slider.fillAmount = (castle.pressTime / LevelConfig.training_totalTime) * .75f + 0.1f;
		}
	}
}
