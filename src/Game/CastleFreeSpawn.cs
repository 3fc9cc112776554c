/*
 * Trains for the castle it is added to: every training_totalTime it trains a random available
 * order without touching that castle's training bar.
 */
namespace Game {
	using UnityEngine;
	using Base;

	public class CastleFreeSpawn : BaseMonoBehaviour {
		private Castle castle;
		private float time;

		void Start() {
			castle = GetComponent<Castle>();
		}

		void Update() {
			time += Time.deltaTime;
			if (time >= LevelConfig.training_totalTime) {
				time = 0;
				int order = castle.RandomAvailableOrder();
				if (order > 0) {
					castle.TrainUnit(order, false);
				}
			}
		}
	}
}
