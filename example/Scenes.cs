// The host's part of the scenes: builds Splash, MainMenu, Map and Level in code, as the scene files
// would hold them, with every object that the logic classes name. Art and sound are placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Base;
using Game;

namespace Example
{
	public static class Scenes
	{
		public static void Register()
		{
			// Each scene name is tied to the method that builds its objects.
			SceneManager.Register("Splash", Splash);
			SceneManager.Register("MainMenu", MainMenu);
			SceneManager.Register("Map", Map);
			SceneManager.Register("Level", Level);
		}

		static GameObject Obj(string name, Transform parent = null)
		{
			var g = new GameObject(name);
			// SetParent with false keeps the new object's local position rather than its world
			// position; a null parent leaves it at the root.
			if (parent != null) g.transform.SetParent(parent, false);
			return g;
		}

		/// <summary>
		/// Prefabs are the objects the logic copies with Instantiate, e.g. healthBarPrefab in
		/// Target.Awake and boostEffectPrefab in Castle.CastBoost.
		/// </summary>
		static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name));

		static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

		/// <summary>
		/// Mono at 44100 samples a second, so the length in samples is seconds × 44100, truncated:
		/// 0.5 s gives 22050.
		/// </summary>
		public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

		static GameObject Camera()
		{
			GameObject g = Obj("Main Camera");
			// Unity's Camera.main finds the camera by this tag.
			g.tag = "MainCamera";
			g.AddComponent<Camera>();
			return g;
		}

		static Transform Canvas() => Obj("Canvas").AddComponent<RectTransform>();

		/// <summary>A UI panel that moves in unscaled time, so it runs while the game is paused.</summary>
		static GameObject Panel(string name, Transform parent, bool active = false)
		{
			GameObject g = Obj(name, parent);
			g.AddComponent<RectTransform>();
			g.AddComponent<CanvasGroup>();
			g.AddComponent<BaseTransitionUI>().useScaledTime = false;
			// Panels start inactive unless asked, so their buttons cannot be matched by the press
			// command until the logic shows them.
			g.SetActive(active);
			return g;
		}

		static Button Button(string name, Transform parent, UnityAction onClick)
		{
			GameObject g = Obj(name, parent);
			g.AddComponent<RectTransform>();
			g.AddComponent<Image>();
			Button b = g.AddComponent<Button>();
			b.onClick.AddListener(onClick);
			return b;
		}

		static Text Label(string name, Transform parent)
		{
			GameObject g = Obj(name, parent);
			g.AddComponent<RectTransform>();
			return g.AddComponent<Text>();
		}

		static GameObject Effect(string name, float duration)
		{
			GameObject g = Prefab(name);
			g.AddComponent<ParticleSystem>().duration = duration;
			g.AddComponent<CFX_AutoDestructShuriken>();
			return g;
		}

		static GameObject Sprite(GameObject g, float width, float height)
		{
			// Width and height are the sprite's size in world units.
			g.AddComponent<SpriteRenderer>().sprite = new Sprite(g.name, width, height);
			return g;
		}

		static void Splash()
		{
			Camera();
			Obj("SplashLogic").AddComponent<SplashLogic>();
			Obj("StateManager").AddComponent<StateManager>();
			GameObject sound = Obj("SoundManager");
			// The AudioSource is on the same object as SoundManager, which is where Runner.Screen
			// reads the music from.
			sound.AddComponent<AudioSource>();
			SoundManager soundManager = sound.AddComponent<SoundManager>();
			soundManager.menuMusic = Clip("MenuMusic", 60);
			soundManager.levelMusic = new List<AudioClip> { Clip("LevelMusic1", 90), Clip("LevelMusic2", 90), Clip("LevelMusic3", 90) };
			Obj("AdManager").AddComponent<AdManager>();
			Obj("SocialManager").AddComponent<SocialManager>();
			Obj("InputManager").AddComponent<InputManager>();
		}

		static void MainMenu()
		{
			Camera();
			MainMenuLogic logic = Obj("MainMenuLogic").AddComponent<MainMenuLogic>();
			Transform canvas = Canvas();
			// The button names are what the press command matches against.
			Button("Story", canvas, logic.Story);
			Button("QuickPlay", canvas, logic.ShowQuickPlayPanel);
			Button("Versus", canvas, logic.ShowVersusPanel);
			Button("Credits", canvas, logic.ShowCreditsPanel);
			Button("Achievements", canvas, logic.ShowAchievements);
			Button("LeaderBoards", canvas, logic.ShowLeaderBoards);
			Button("ResetData", canvas, logic.ResetData);
			Button("Exit", canvas, logic.Exit);
			logic.quickPanel = Panel("QuickPanel", canvas);
			logic.versusPanel = Panel("VersusPanel", canvas);
			for (int i = 1; i <= 3; i++)
			{
				// The loop variable of a for statement is one variable shared by all iterations,
				// so without this copy every lambda would see its final value, 4, and all three
				// buttons would pass 4.
				int num = i;
				Button("Quick" + num, logic.quickPanel.transform, () => logic.QuickPlay(num));
				Button("Versus" + num, logic.versusPanel.transform, () => logic.Versus(num));
			}
			logic.creditsPanel = Panel("CreditsPanel", canvas);
			Button("Back", logic.creditsPanel.transform, logic.HideCreditsPanel);
			logic.socialAndroidPanel = Panel("SocialAndroidPanel", canvas);
			// The two buttons call the same method with true or false.
			Button("SocialsYes", logic.socialAndroidPanel.transform, () => logic.ActivateSocials(true));
			Button("SocialsNo", logic.socialAndroidPanel.transform, () => logic.ActivateSocials(false));
			logic.loadingPanel = Panel("LoadingPanel", canvas);
		}

		static void Map()
		{
			Camera();
			MapLogic logic = Obj("MapLogic").AddComponent<MapLogic>();
			Transform canvas = Canvas();
			for (int i = 1; i <= 5; i++)
			{
				int num = i;
				// Buttons are added in order, so levelButtons[0] is Level1 and levelButtons[4] is
				// Level5.
				logic.levelButtons.Add(Button("Level" + num, canvas, () => logic.PlayLevel(num)));
			}
			Button("Exit", canvas, logic.Exit);
			logic.loadingPanel = Panel("LoadingPanel", canvas);
		}

		/// <summary>
		/// Entry order − 1 describes marker order; Castle.TrainUnit checks the spell first, so
		/// order 3 (Sword, Boost) casts Boost and its unit type goes unused, while order 2 trains
		/// an Archer.
		/// </summary>
		static readonly (UnitType unit, SpellType spell)[] markers =
		{
			(UnitType.Sword, SpellType.None), (UnitType.Archer, SpellType.None), (UnitType.Sword, SpellType.Boost), (UnitType.Heal, SpellType.None),
			(UnitType.Sword, SpellType.Storm), (UnitType.Mace, SpellType.None), (UnitType.Sword, SpellType.Boost), (UnitType.Dragon, SpellType.None)
		};

		static GameObject Slider(string name, int playerNum, Transform canvas, LevelLogic level)
		{
			// Sliders are built active, as they show from the start of a level.
			GameObject slider = Panel(name, canvas, true);
			ProgressSlider progress = slider.AddComponent<ProgressSlider>();
			progress.playerNum = playerNum;
			progress.slider = Add<Image>("Fill" + playerNum, slider.transform);
			for (int order = 1; order <= 8; order++)
			{
				// Markers are named P{player}-{order}, e.g. P2-5, and pressing one calls its
				// TrainUnit.
				GameObject g = Obj("P" + playerNum + "-" + order, slider.transform);
				g.AddComponent<RectTransform>();
				g.AddComponent<Image>();
				UnitMarker marker = g.AddComponent<UnitMarker>();
				marker.order = order;
				(marker.unitType, marker.spellType) = markers[order - 1];
				marker.availableSprite = new Sprite("available", 1, 1);
				marker.reachedSprite = new Sprite("reached", 1, 1);
				g.AddComponent<Button>().onClick.AddListener(marker.TrainUnit);
				// Both sliders add to the same list, so unitMarkers holds sixteen markers with
				// orders 1 to 8 twice; Castle.TrainUnit's Find returns the first one, a Slider1
				// marker, and both sliders share one table, so the result is the same.
				level.unitMarkers.Add(marker);
			}
			return slider;
		}

		static GameObject Unit<T>(string name) where T : Game.Unit
		{
			GameObject g = Sprite(Prefab(name), 0.5f, 0.5f);
			g.AddComponent<Animator>();
			T unit = g.AddComponent<T>();
			// Each unit prefab carries one animator controller per player, named after the unit,
			// such as SwordPlayer1 and SwordPlayer2.
			unit.player1Controller = new RuntimeAnimatorController(name + "Player1");
			unit.player2Controller = new RuntimeAnimatorController(name + "Player2");
			return g;
		}

		static GameObject Shot<T>(string name) where T : Projectile
		{
			GameObject g = Sprite(Prefab(name), 0.2f, 0.1f);
			g.AddComponent<T>();
			return g;
		}

		static AudioSource Audio(string name)
		{
			AudioSource source = Add<AudioSource>(name);
			// Each sound is a half-second clip on its own root object; Castle.Awake takes
			// castleAudioSource, and Projectile.Fly plays the parent's source.
			source.clip = Clip(name, 0.5f);
			return source;
		}

		static List<Sprite> Sprites(string name, int count)
		{
			var list = new List<Sprite>();
			// Names are numbered from 0, so Sprites("Landmark", 4) gives Landmark0 to Landmark3.
			for (int i = 0; i < count; i++) list.Add(new Sprite(name + i, 1, 1));
			return list;
		}

		static void Level()
		{
			Camera().AddComponent<LevelCamera>();

			UnitsLogic units = Obj("UnitsLogic").AddComponent<UnitsLogic>();
			units.unitSwordPrefab = Unit<Sword>("Sword");
			units.unitArcherPrefab = Unit<Archer>("Archer");
			units.unitHealPrefab = Unit<Heal>("Heal");
			units.unitMacePrefab = Unit<Mace>("Mace");
			units.unitDragonPrefab = Unit<Dragon>("Dragon");
			units.arrowPrefab = Shot<Arrow>("Arrow");
			units.fireBallPrefab = Shot<FireBall>("FireBall");
			units.lifeForcePrefab = Shot<LifeForce>("LifeForce");
			units.meleePrefab = Shot<Melee>("Melee");

			LevelLogic level = Obj("LevelLogic").AddComponent<LevelLogic>();
			level.castleAudioSource = Audio("CastleAudio");
			level.towerAudioSource = Audio("TowerAudio");
			level.swordAudioSource = Audio("SwordAudio");
			level.archerAudioSource = Audio("ArcherAudio");
			level.healAudioSource = Audio("HealAudio");
			level.maceAudioSource = Audio("MaceAudio");
			level.dragonAudioSource = Audio("DragonAudio");
			level.towerDestroyEffectPrefab = Effect("TowerDestroyEffect", 1);
			level.towerRebirthPrefab = Effect("TowerRebirth", 1);
			level.stormEffectPrefab = Effect("StormEffect", 1);
			// The boost effect runs for boost_time, the same time that CastBoost gives each
			// boosted unit.
			level.boostEffectPrefab = Effect("BoostEffect", LevelConfig.boost_time);
			level.fireBallEffectPrefab = Effect("FireBallEffect", 0.5f);
			level.meleeEffectPrefab = Effect("MeleeEffect", 0.3f);
			level.deadEffectPrefab = Effect("DeadEffect", 1);
			level.spellBoostPrefab = Effect("SpellBoost", 1);
			level.spellStormPrefab = Effect("SpellStorm", 1);
			level.castlePrefab = Sprite(Prefab("Castle"), 2, 3);
			level.castlePrefab.AddComponent<Castle>();
			level.towerPrefab = Sprite(Prefab("Tower"), 1, 2);
			level.towerPrefab.AddComponent<Tower>();
			level.healthBarPrefab = Prefab("HealthBar");
			// The bar sits on a child object; Target.Awake finds it with GetComponentInChildren on
			// the instantiated prefab.
			Sprite(Obj("Bar", level.healthBarPrefab.transform), 0.5f, 0.08f).AddComponent<BaseFillBar2D>();
			level.winSong = Clip("WinSong", 5);
			level.winCampaignSong = Clip("WinCampaignSong", 5);
			level.lostSong = Clip("LostSong", 5);

			level.blackSquare = Sprite(Obj("BlackSquare"), 100, 100);
			// The black square is 100 by 100 world units, and its transition runs in unscaled time
			// like the panels.
			level.blackSquare.AddComponent<BaseTransition2D>().useScaledTime = false;

			Transform canvas = Canvas();
			level.miniMap = Panel("MiniMap", canvas).AddComponent<MiniMap>();
			level.miniMap.miniMapLandmark = Prefab("MiniMapLandmark");
			level.miniMap.miniMapLandmark.AddComponent<RectTransform>();
			level.miniMap.miniMapLandmark.AddComponent<Image>();
			level.miniMap.miniMapLandmark.AddComponent<MiniMapLandMark>().spriteList = Sprites("Landmark", 4);
			level.miniMap.miniMapUnit = Prefab("MiniMapUnit");
			level.miniMap.miniMapUnit.AddComponent<RectTransform>();
			level.miniMap.miniMapUnit.AddComponent<Image>();
			level.miniMap.miniMapUnit.AddComponent<MiniMapUnit>().spriteList = Sprites("MiniMapUnit", 10);

			level.slider1 = Slider("Slider1", 1, canvas, level);
			level.slider2 = Slider("Slider2", 2, canvas, level);
			// The labels are parented under the sliders, so the sliders are made first;
			// Castle.Update writes unit count over capacity, such as 3/5, and the extra speed,
			// such as +25%, into them.
			level.unitCountLabel1 = Label("UnitCount1", level.slider1.transform);
			level.timeExtraSpeedLabel1 = Label("ExtraSpeed1", level.slider1.transform);
			level.unitCountLabel2 = Label("UnitCount2", level.slider2.transform);
			level.timeExtraSpeedLabel2 = Label("ExtraSpeed2", level.slider2.transform);

			for (int i = 1; i <= 5; i++)
			{
				// Story1 to Story5 sit at indexes 0 to 4, so storyPanels[i - 1] is the panel just
				// added, and each one's Play button unpauses the game.
				level.storyPanels.Add(Panel("Story" + i, canvas));
				Button("Play", level.storyPanels[i - 1].transform, level.UnpauseGame);
			}
			level.storyPanels.Add(Panel("LastStory", canvas));
			// LastStory is index 5, the sixth panel added.
			Button("Continue", level.storyPanels[5].transform, level.HideLastStory);

			level.pausePanel = Panel("PausePanel", canvas);
			Button("Resume", level.pausePanel.transform, level.UnpauseGame);
			level.victoryPanel = Panel("VictoryPanel", canvas);
			level.defeatPanel = Panel("DefeatPanel", canvas);
			level.player1VictoryPanel = Panel("Player1VictoryPanel", canvas);
			level.player2VictoryPanel = Panel("Player2VictoryPanel", canvas);
			level.victoryQuickPanel = Panel("VictoryQuickPanel", canvas);
			// Restart is put on five panels and Exit on seven, so these names repeat;
			// victoryLevelPanel gets Next instead of Restart, and victoryPanel gets no button.
			foreach (GameObject panel in new[] { level.pausePanel, level.defeatPanel, level.player1VictoryPanel, level.player2VictoryPanel, level.victoryQuickPanel })
				Button("Restart", panel.transform, level.RestartGame);
			level.victoryLevelPanel = Panel("VictoryLevelPanel", canvas);
			Button("Next", level.victoryLevelPanel.transform, level.NextLevel);
			level.victoryCampaignPanel = Panel("VictoryCampaignPanel", canvas);
			foreach (GameObject panel in new[] { level.pausePanel, level.defeatPanel, level.player1VictoryPanel, level.player2VictoryPanel, level.victoryQuickPanel, level.victoryLevelPanel, level.victoryCampaignPanel })
				Button("Exit", panel.transform, level.ExitGame);
			level.currentScoreText = Label("CurrentScore", canvas);
			level.bestScoreText = Label("BestScore", canvas);
			level.instructionsPanel = Panel("InstructionsPanel", canvas);
			Button("Play", level.instructionsPanel.transform, level.UnpauseGame);
			// The pause button's panel is built active, so Pause can be pressed during play, while
			// every other level panel starts hidden.
			level.pauseButton = Panel("PauseButton", canvas, true);
			Button("Pause", level.pauseButton.transform, () => level.PauseGame(true));

			level.loadingPanel = Panel("LoadingPanel", canvas);
			level.tutorialPanel1 = Panel("Tutorial1", canvas);
			level.tutorialPanel2 = Panel("Tutorial2", canvas);
			level.tutorialPanel4 = Panel("Tutorial4", canvas);
			level.tutorialPanel5 = Panel("Tutorial5", canvas);
		}
	}
}
