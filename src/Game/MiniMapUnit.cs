/*
 * Marks one unit on the minimap: Unit instantiates it, sets its sprite through SetSprite and calls
 * UpdatePosition each frame while the unit lives. Awake caches the components as soon as it is
 * instantiated, so SetSprite works even before Start reparents the marker under the minimap.
 */
namespace Game {
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections.Generic;
	using Base;

	public class MiniMapUnit : BaseMonoBehaviour {

		private Image image;
		private RectTransform rectTransform;

		public List<Sprite> spriteList = new List<Sprite>();

		void Awake () {
			image = GetComponent<Image>();
			rectTransform = GetComponent<RectTransform>();
		}

		void Start () {
			rectTransform.SetParent(LevelLogic.instance.miniMap.GetComponent<RectTransform>());
			rectTransform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
		}

		/// <summary>
		/// spriteList needs ten entries, one pair per unit type with player 1 first; any player
		/// number other than 1 takes the second sprite of the pair.
		/// </summary>
		public void SetSprite(UnitType unitType, int playerNum) {
			if (unitType == UnitType.Sword) {
				if (playerNum == 1) {
					image.sprite = spriteList[0];
				} else {
					image.sprite = spriteList[1];
				}
			} else if (unitType == UnitType.Archer) {
				if (playerNum == 1)
				{
					image.sprite = spriteList[2];
				}
				else
				{
					image.sprite = spriteList[3];
				}
			} else if (unitType == UnitType.Heal) {
				if (playerNum == 1) {
					image.sprite = spriteList[4];
				} else {
					image.sprite = spriteList[5];
				}
			} else if (unitType == UnitType.Mace) {
				if (playerNum == 1) {
					image.sprite = spriteList[6];
				} else {
					image.sprite = spriteList[7];
				}
			} else if (unitType == UnitType.Dragon) {
				if (playerNum == 1)
				{
					image.sprite = spriteList[8];
				}
				else
				{
					image.sprite = spriteList[9];
				}
			}
		}

		public void UpdatePosition(Vector3 unitPosition) {
			// Scales world x into minimap space: x 30 on a map 60 long, with a minimap_length of
			// 200, gives 100. The y position is fixed.
			float perX = unitPosition.x * LevelConfig.minimap_length / LevelLogic.instance.mapLength;
			float posY = 10.0f;
			rectTransform.localPosition = new Vector3(perX, posY);
		}

	}

}
