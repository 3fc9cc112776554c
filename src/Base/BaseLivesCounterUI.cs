//*************************************
// BaseLivesCounterUI.cs
//*************************************


using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Base {
    /// <summary>
    /// Draws a lives display by swapping sprites on a fixed list of images rather than adding or
    /// removing images.
    /// </summary>
    public class BaseLivesCounterUI : BaseMonoBehaviour {
        public Sprite activeLife;
        public Sprite inactiveLife;
        public List<Image> lifeImages;

        protected int _currentLives = 3;

        //*************************************
        //--Properties--
        
        public int currentLives {
            get { return _currentLives; }
            set {
                _currentLives = value;
                // There is no clamping: values above lifeImages.Count show every image active, and
                // zero or negative values show none active.
                UpdateLives();
            }
        }

        //*************************************
        //--Unity Methods--
        
        protected virtual void Start() {
            // Start draws the initial 3 lives; the setter redraws on every later change.
            UpdateLives();
        }

        //*************************************
        //--Methods--
        
        protected virtual void UpdateLives() {
            for (int i = 0; i < lifeImages.Count; i++) {
                // The first currentLives images are active, e.g. 5 images and 3 lives give indices
                // 0 to 2 active and indices 3 and 4 inactive.
                if (i < currentLives)
                    lifeImages[i].sprite = activeLife;
                else
                    lifeImages[i].sprite = inactiveLife;
            }
        }
    }
}
