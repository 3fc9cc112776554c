/*
 * Drives the level-select scene: Start plays menu music and unlocks buttons from saved keys, while
 * PlayLevel or Exit load another scene through StateManager. Each load starts the loading panel's
 * transition in, then gives LoadScene a callback that starts its transition out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

using Base;

namespace Game
{
    public class MapLogic : BaseSceneLogic
    {
        /// <summary>
        /// Points at the map whose Awake ran most recently.
        /// </summary>
        public static MapLogic instance = null;
        public GameObject loadingPanel;

        public List<Button> levelButtons = new List<Button>();

        protected override void Awake()
        {
            instance = this;
        }

        protected void Start()
        {
            SoundManager.instance.PlayMenuMusic();

            // Needs at least one button. Index i checks key "Level"+(i+1), so button 1 unlocks
            // once "Level2" is saved.
            levelButtons[0].interactable = true;
            for (int i = 1; i < levelButtons.Count; i++)
            {
                levelButtons[i].interactable = PlayerPrefs.HasKey("Level"+(i+1));
            }
        }

        protected void Update()
        {
            // Unity reports Android's back button as Escape, so both take the same exit.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Exit();
            }
        }

        public void PlayLevel(int num)
        {
            StateManager.instance.gameMode = GameMode.Story;
            StateManager.instance.gameNum = num;

            loadingPanel.GetComponent<BaseTransitionUI>().StartTransitionIn();
            StateManager.instance.LoadScene("Level", true, true, () => { loadingPanel.GetComponent<BaseTransitionUI>().StartTransitionOut(); }, 0.5f, 0.5f, false);
        }

        public void Exit()
        {
            loadingPanel.GetComponent<BaseTransitionUI>().StartTransitionIn();
            StateManager.instance.LoadScene("MainMenu", true, true, () => { loadingPanel.GetComponent<BaseTransitionUI>().StartTransitionOut(); }, 0.5f, 0.5f, false);
        }
    }
}
