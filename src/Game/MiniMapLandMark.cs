/*
 * Turns an instantiated marker into a minimap icon. Awake caches the Image and RectTransform; Init
 * then parents the marker under the level's minimap, picks its sprite and scale, and maps its
 * world x onto the minimap.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Game {
	public class MiniMapLandMark : Base.BaseMonoBehaviour {
		private Image image;
		private RectTransform rectTransform;
		public List<Sprite> spriteList = new List<Sprite>();

		void Awake(){
			image = GetComponent<Image> ();
			rectTransform = GetComponent<RectTransform> ();
		}

		public void Init(bool castle, int playerNumber, Vector3 position){
			rectTransform.SetParent (LevelLogic.instance.miniMap.GetComponent<RectTransform> ());
			if (castle) {
				// Indices 0–1 are castle sprites and 2–3 tower sprites, so the list needs at least
				// four entries. Any player number other than 1 gets the second player's sprite.
				image.sprite = playerNumber == 1 ? spriteList [0] : spriteList [1];
				rectTransform.localScale = new Vector3 (0.7f, 0.7f, 1f);
			} else {
				image.sprite = playerNumber == 1 ? spriteList [2] : spriteList [3];
				rectTransform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			}
			// Example: with minimap_length 200 and mapLength 100, a building at x 25 lands at 50.
			// The fixed y keeps all markers on one row.
			float x = position.x * LevelConfig.minimap_length / LevelLogic.instance.mapLength;
			float y = 10f;
			rectTransform.localPosition = new Vector3 (x, y);
		}


}
}
