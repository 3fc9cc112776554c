/*
 * Marks one training step on a ProgressSlider. It shows reachedSprite once the castle's
 * currentOrder has reached its order, and only then does TrainUnit ask the castle to train that
 * order.
 */
namespace Game {
	using UnityEngine;
	using UnityEngine.UI;
	using Base;

	public class UnitMarker : BaseMonoBehaviour {
		public UnitType unitType;
		public SpellType spellType;

		public Sprite availableSprite;
		public Sprite reachedSprite;

		[HideInInspector]
		public ProgressSlider progressSlider;
		private Image image;

		public int order;

		public void Start() {
			progressSlider = GetComponentInParent<ProgressSlider>();
			image = GetComponent<Image>();
		}

		public void Update () {
			if (progressSlider.castle.currentOrder >= order) {
				image.sprite = reachedSprite;
				// Alpha is forced to full in both states, while the other colour channels are
				// kept.
				image.color = new Color(image.color.r, image.color.g, image.color.b, 1.0f);
			} else {
				image.sprite = availableSprite;
				image.color = new Color(image.color.r, image.color.g, image.color.b, 1.0f);
			}
		}

		public void TrainUnit() {
			if (progressSlider.castle.currentOrder >= order) {
				progressSlider.castle.TrainUnit(order, true);
			}
		}
	}
}
