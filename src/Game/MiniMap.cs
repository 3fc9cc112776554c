/*
 * Places one minimap marker for each player's castle and each of that castle's towers when the
 * scene starts. Each marker is a copy of the landmark prefab, given its kind, owner and world
 * position.
 */
using UnityEngine;

namespace Game {
		public class MiniMap : Base.BaseMonoBehaviour {

			public GameObject miniMapLandmark;
			public GameObject miniMapUnit;

			void Start () {
				// The prefab must carry a MiniMapLandMark component. Init runs straight after
				// Instantiate because Awake has already cached that component's references; true
				// marks a castle.
				MiniMapLandMark player1LandMark = Instantiate (miniMapLandmark).GetComponent<MiniMapLandMark> ();
				player1LandMark.Init (true, 1, LevelLogic.instance.player1Castle.transform.position);
				foreach (Tower player1Tower in LevelLogic.instance.player1Castle.towers) {
					MiniMapLandMark player1TowerLandMark = Instantiate (miniMapLandmark).GetComponent<MiniMapLandMark> ();
					// false selects the smaller tower sprite and scale.
					player1TowerLandMark.Init (false, 1, player1Tower.transform.position);
				}

				MiniMapLandMark player2LandMark = Instantiate (miniMapLandmark).GetComponent<MiniMapLandMark> ();
				player2LandMark.Init (true, 2, LevelLogic.instance.player2Castle.transform.position);
				foreach (Tower player2Tower in LevelLogic.instance.player2Castle.towers) {
					MiniMapLandMark player2TowerLandMark = Instantiate (miniMapLandmark).GetComponent<MiniMapLandMark> ();
					player2TowerLandMark.Init (false, 2, player2Tower.transform.position);
				}
			}



		}
}
