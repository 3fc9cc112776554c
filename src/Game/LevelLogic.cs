/*
 * Runs one battle level from setup to result. Start pauses the game and hides the HUD, then calls
 * InitGame, right away in story mode or after an ad in other modes. InitGame builds both castles
 * and their towers from a table keyed by game mode and gameNum, places fixed enemy units for story
 * levels, and sets up the camera. Update counts play time only while the game has started and is
 * unpaused, fades tutorial panels, and calls GameOver once either castle's health reaches zero.
 * The public pause, unpause, restart, next-level and exit methods drive the shared StateManager
 * pause flag and scene loads, and HideElements clears up on each load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Base;

namespace Game {
	public class LevelLogic : Base.BaseSceneLogic {
		/// <summary>
		/// Set in Awake, so other scripts can reach the active level through it; GameOver also
		/// reads gameTime through this reference.
		/// </summary>
		public static LevelLogic instance = null;
		
		/// <summary>
		/// Indexed by gameNum - 1 in CreateStoryUnits, and index 5 serves as the final campaign
		/// panel in GameOver and HideLastStory, so story mode needs at least six entries here.
		/// </summary>
		public List<GameObject> storyPanels = new List<GameObject>();
		
		[HideInInspector]
		public List<Target> targets = new List<Target>();
		/// <summary>
		/// Each marker's order is a 1-based index into castle2Markers, read as order - 1, so orders
		/// must lie in 1..8 or CreateCastlesAndTowers throws.
		/// </summary>
		public List<UnitMarker> unitMarkers = new List<UnitMarker>();
		[HideInInspector]
		public float mapLength;
		[HideInInspector]
		public Castle player1Castle;
		[HideInInspector]
		public Castle player2Castle;
		[HideInInspector]
		public LevelCamera cam;
		[HideInInspector]
		public float gameTime;
		
		public AudioSource castleAudioSource;
		public AudioSource towerAudioSource;
		public AudioSource swordAudioSource;
		public AudioSource archerAudioSource;
		public AudioSource healAudioSource;
		public AudioSource maceAudioSource;
		public AudioSource dragonAudioSource;
		public GameObject towerDestroyEffectPrefab;
		public GameObject towerRebirthPrefab;
		public GameObject stormEffectPrefab;
		public GameObject boostEffectPrefab;
		public GameObject fireBallEffectPrefab;
		public GameObject meleeEffectPrefab;
		public GameObject deadEffectPrefab;
		public GameObject castlePrefab;
		public GameObject towerPrefab;
		public GameObject spellBoostPrefab;
		public GameObject spellStormPrefab;
		public GameObject healthBarPrefab;
		
		public AudioClip winSong;
		public AudioClip winCampaignSong;
		public AudioClip lostSong;

		public GameObject blackSquare;
		
		public MiniMap miniMap;
		public GameObject slider1;
		public GameObject slider2;
		public GameObject pausePanel;
		public GameObject victoryPanel;
		public GameObject defeatPanel;
		public GameObject player1VictoryPanel;
		public GameObject player2VictoryPanel;
		public GameObject victoryLevelPanel;
		public GameObject victoryQuickPanel;
		public GameObject victoryCampaignPanel;
		public Text currentScoreText;
		public Text bestScoreText;
		public GameObject instructionsPanel;
		public GameObject pauseButton;
		
		public Text unitCountLabel1;
		public Text timeExtraSpeedLabel1;
		public Text unitCountLabel2;
		public Text timeExtraSpeedLabel2;
		
		public GameObject loadingPanel;
		public GameObject tutorialPanel1;
		public GameObject tutorialPanel2;
		public GameObject tutorialPanel4;
		public GameObject tutorialPanel5;
		
		/// <summary>
		/// Latched true when a castle falls, so GameOver runs only once and Update stops counting.
		/// </summary>
		bool gameDone;
		/// <summary>
		/// False until level music starts: right after setup in non-story modes, or on the first
		/// UnpauseGame call in story mode.
		/// </summary>
		bool gameStarted;

		/// <summary>
		/// Registers the static instance after the base setup; Awake runs before any Start, so
		/// other scripts can use instance from their own Start.
		/// </summary>
		protected override void Awake() {
			base.Awake();
			instance = this;
		}
		
		/// <summary>
		/// The black square covers the screen until InitGame fades it out, and the HUD stays hidden
		/// until UnpauseGame brings it in.
		/// </summary>
		void Start() {
			HidePanels();
			BaseSingleton<StateManager>.instance.Pause(true);

			slider1.SetActive(false);
			slider2.SetActive(false);
			miniMap.gameObject.SetActive(false);
			pauseButton.SetActive(false);
			
			tutorialPanel1.SetActive(false);
			tutorialPanel2.SetActive(false);
			tutorialPanel4.SetActive(false);
			tutorialPanel5.SetActive(false);
			
			blackSquare.SetActive(true);
			
			// Outside story mode, level setup waits for the ad's completion callback; story levels
			// are set up at once.
			if(BaseSingleton<StateManager>.instance.gameMode != GameMode.Story) {
				BaseSingleton<AdManager>.instance.ShowAd(() => {
					InitGame();
				});
			}
			else {
				InitGame();
			}
		}

		/// <summary>
		/// Order matters here: CreateStoryUnits places units relative to player2Castle and its
		/// towers, and SetCameraSettings reads mapLength, so the castles must be built first.
		/// </summary>
		void InitGame() {
			CreateCastlesAndTowers();
			CreateStoryUnits();
			SetCameraSettings();
			
			blackSquare.GetComponent<Base.BaseTransition2D>().StartTransitionOut();
		}

		/// <summary>
		/// Starts from defaults, then overrides them for the current mode and gameNum. Each of the
		/// three bool arrays has eight slots: castle2Markers decides which UnitMarkers are shown,
		/// and the two button arrays become each castle's availableActions. A gameNum with no
		/// matching case keeps the defaults.
		/// </summary>
		void CreateCastlesAndTowers() {
			int numTowers1 = 0;
			int numTowers2 = 0;
			float castle2Handicap = 1f;
			
			bool castle1Attacks = true;
			bool castle2Attacks = true;
			bool castle2AutoSpawns = true;
			bool tower1Attacks = true;
			bool tower2Attacks = true;
			bool castle2Playable = false;
			
			bool[] castle2Markers = new bool[]{true, true, true, true, true, true, true, true};
			bool[] castle1MarkersButtons = new bool[]{true, true, true, true, true, true, true, true};
			bool[] castle2MarkersButtons = new bool[]{true, true, true, true, true, true, true, true};
			
			// Story levels begin with every enemy marker and button off, one enemy tower, no enemy
			// auto-spawning and a 15-unit map; each level case then switches on only what it
			// needs.
			if(BaseSingleton<StateManager>.instance.gameMode == GameMode.Story) {
				castle2AutoSpawns = false;
				
				numTowers1 = 0;
				numTowers2 = 1;
				
				mapLength = 15;

				for(int i = 0; i < castle2Markers.Length; i++) {
					castle2Markers[i] = false;
				}
				for(int i = 0; i < castle2MarkersButtons.Length; i++) {
					castle2MarkersButtons[i] = false;
				}
				
				switch(BaseSingleton<StateManager>.instance.gameNum) {
					// First story level: the enemy castle and its towers don't attack, and the
					// player gets the only tower.
					case 1:
						castle2Markers[0] = true;
						
						castle2Markers[1] = true;
						
						tower2Attacks = false;
						castle2Attacks = false;
						
						numTowers1 = 1;
						numTowers2 = 0;
						break;
					case 2:
						castle2Markers[0] = true;
						castle2Markers[1] = true;
						
						castle2Markers[3] = true;
						
						castle2Markers[5] = true;
						break;
					case 3:
						castle2Markers[0] = true;
						castle2Markers[1] = true;
						
						castle2Markers[3] = true;
						
						castle2Markers[5] = true;
						
						castle2Markers[7] = true;
						break;
					// Level 4 removes player buttons 2, 4 and 6 and gives the enemy buttons 0, 1,
					// 3, 5 and 7. The enemy auto-spawns with handicap 0.7 and has no tower.
					case 4:
						castle2Markers[2] = true;
						
						castle2Markers[4] = true;
						
						castle2Markers[6] = true;
						
						castle1MarkersButtons[2] = false;
						castle1MarkersButtons[4] = false;
						castle1MarkersButtons[6] = false;
						
						castle2MarkersButtons[0] = true;
						castle2MarkersButtons[1] = true;
						castle2MarkersButtons[3] = true;
						castle2MarkersButtons[5] = true;
						castle2MarkersButtons[7] = true;
						
						castle2AutoSpawns = true;
						
						numTowers2 = 0;
						
						castle2Handicap = 0.7f;
						break;
					// Level 5 turns on every enemy marker and button, widens the map to 25 and
					// sets a 0.5 handicap with enemy auto-spawning.
					case 5:
						for(int i = 0; i < castle2Markers.Length; i++) {
							castle2Markers[i] = true;
						}
						
						for(int i = 0; i < castle2MarkersButtons.Length; i++) {
							castle2MarkersButtons[i] = true;
						}
						
						numTowers1 = 2;
						numTowers2 = 1;
						
						mapLength = 25;
						
						castle2Handicap = 0.5f;

						castle2AutoSpawns = true;
						break;
				}
			}
			else if(BaseSingleton<StateManager>.instance.gameMode == GameMode.Quick) {
				// Quick games keep the defaults for player 2: AI-driven and auto-spawning, with a
				// handicap that rises from 0.6 to 0.8 to 1 across gameNum 1..3.
				switch(BaseSingleton<StateManager>.instance.gameNum) {
					case 1:
						mapLength = 25;

						numTowers1 = 2;
						numTowers2 = 1;
						
						castle2Handicap = 0.6f;
						break;
					case 2:
						mapLength = 30;

						numTowers1 = 2;
						numTowers2 = 2;
						
						castle2Handicap = 0.8f;
						break;
					case 3:
						mapLength = 25;

						numTowers1 = 1;
						numTowers2 = 2;
						
						castle2Handicap = 1f;
						break;
				}
			}
			else if(BaseSingleton<StateManager>.instance.gameMode == GameMode.Versus) {
				// Versus games make player 2 human-controlled with no auto-spawning and give both
				// sides the same number of towers.
				switch(BaseSingleton<StateManager>.instance.gameNum) {
					case 1:
						mapLength = 20;

						numTowers1 = 1;
						numTowers2 = 1;
						
						castle2Playable = true;
						
						castle2AutoSpawns = false;
						break;
					case 2:
						mapLength = 30;

						numTowers1 = 2;
						numTowers2 = 2;
						
						castle2Playable = true;
						
						castle2AutoSpawns = false;
						break;
					case 3:
						mapLength = 40;

						numTowers1 = 3;
						numTowers2 = 3;
						
						castle2Playable = true;
						
						castle2AutoSpawns = false;
						break;
				}
			}

			// Player 1's castle sits castle_offset.x in from the left edge and never auto-spawns.
			player1Castle = Instantiate(castlePrefab).GetComponent<Castle>();
			player1Castle.playerNum = 1;
			player1Castle.playerControlled = true;
			player1Castle.SetPosX(LevelConfig.castle_offset.x, false);
			player1Castle.attacks = castle1Attacks;
			player1Castle.autoSpawns = false;
			player1Castle.availableActions = castle1MarkersButtons;
			player1Castle.transform.parent = UnitsLogic.instance.transform;

			for(int i = 0 ; i < numTowers1 ; i++) {
				Tower tower = Instantiate(towerPrefab).GetComponent<Tower>();
				// Towers are spaced 5 units apart from the castle side: with two towers, x = 5 +
				// tower_offset.x and 10 + tower_offset.x.
				tower.SetPosX((i+1) * 5 + LevelConfig.tower_offset.x, false);
				tower.castle = player1Castle;
				tower.attacks = tower1Attacks;
				tower.transform.parent = UnitsLogic.instance.transform;
				player1Castle.towers.Add(tower);
			}

			player2Castle = Instantiate(castlePrefab).GetComponent<Castle>();
			player2Castle.playerNum = 2;
			player2Castle.playerControlled = castle2Playable;
			// Player 2 mirrors player 1 from the right edge, so the castle sits castle_offset.x in
			// from mapLength.
			player2Castle.SetPosX(mapLength - LevelConfig.castle_offset.x, false);
			player2Castle.attacks = castle2Attacks;
			player2Castle.autoSpawns = castle2AutoSpawns;
			player2Castle.availableActions = castle2MarkersButtons;
			player2Castle.transform.parent = UnitsLogic.instance.transform;
			player2Castle.handicap = castle2Handicap;

			for(int i = 0 ; i < numTowers2 ; i++) {
				Tower tower = Instantiate(towerPrefab).GetComponent<Tower>();
				// Mirrored tower spacing: with mapLength 25 and two towers, x = 20 -
				// tower_offset.x and 15 - tower_offset.x.
				tower.SetPosX(mapLength - (i+1) * 5 - LevelConfig.tower_offset.x, false);
				tower.castle = player2Castle;
				tower.attacks = tower2Attacks;
				tower.transform.parent = UnitsLogic.instance.transform;
				player2Castle.towers.Add(tower);
			}
			
			// Shows a marker only if its slot in castle2Markers is on; a marker with order 3 reads
			// castle2Markers[2].
			foreach(UnitMarker unitMarker in unitMarkers) {
				unitMarker.gameObject.SetActive(castle2Markers[unitMarker.order-1]);
			}
		}

		/// <summary>
		/// In story mode, shows the level's story panel and, for levels 1 to 3, places enemy units
		/// tied to player2Castle. Each unit is dropped to the ground and has moves set to false so
		/// it holds its spot. Other modes show the instructions and start level music at once, but
		/// Update still waits for UnpauseGame because Start paused the game.
		/// </summary>
		void CreateStoryUnits() {
			if(BaseSingleton<StateManager>.instance.gameMode == GameMode.Story) {
				// Story panel for the current level: gameNum 1 uses storyPanels[0].
				storyPanels[BaseSingleton<StateManager>.instance.gameNum - 1].GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
				
				switch(BaseSingleton<StateManager>.instance.gameNum) {					
					case 1:
						tutorialPanel1.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
									
						for(int i = 1 ; i <= 3 ; i++) {
							Sword swordObject = Instantiate(UnitsLogic.instance.unitSwordPrefab).GetComponent<Sword>();
							swordObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							swordObject.SetCastle(player2Castle);
							// i runs 1..3, so the swords stand at castle x - 5.1, - 5.2 and - 5.3;
							// the 0.1 steps stop units from sharing one spot.
							swordObject.transform.position = new Vector3(player2Castle.transform.position.x - 5 - 0.1f*i, player2Castle.transform.position.y, swordObject.transform.position.z);
							swordObject.MoveToGround();
							swordObject.moves = false;
						}
						for(int i = 1 ; i <= 3 ; i++) {
							Sword swordObject = Instantiate(UnitsLogic.instance.unitSwordPrefab).GetComponent<Sword>();
							swordObject.transform.parent = UnitsLogic.instance.gameObject.transform;	
							swordObject.SetCastle(player2Castle);
							swordObject.transform.position = new Vector3(player2Castle.transform.position.x - 4 - 0.1f*i, player2Castle.transform.position.y, swordObject.transform.position.z);
							swordObject.MoveToGround();
							swordObject.moves = false;
						}
						for(int i = 1 ; i <= 3 ; i++) {
							Archer archerObject = Instantiate(UnitsLogic.instance.unitArcherPrefab).GetComponent<Archer>();
							archerObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							archerObject.SetCastle(player2Castle);
							archerObject.transform.position = new Vector3(player2Castle.transform.position.x - 3 - 0.1f*i, player2Castle.transform.position.y, archerObject.transform.position.z);
							archerObject.MoveToGround();
							archerObject.moves = false;
						}
						for(int i = 1 ; i <= 3 ; i++) {
							Archer archerObject = Instantiate(UnitsLogic.instance.unitArcherPrefab).GetComponent<Archer>();
							archerObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							archerObject.SetCastle(player2Castle);
							archerObject.transform.position = new Vector3(player2Castle.transform.position.x - 0.1f*i, player2Castle.transform.position.y, archerObject.transform.position.z);
							archerObject.MoveToGround();
							archerObject.moves = false;		
						}
						break;
					case 2:
						tutorialPanel2.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
									
						for(int i = 1 ; i <= 3 ; i++) {
							Sword swordObject = Instantiate(UnitsLogic.instance.unitSwordPrefab).GetComponent<Sword>();
							swordObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							swordObject.SetCastle(player2Castle);
							// Level 2 places units around the enemy's first tower, which exists
							// because level 2 keeps the story default of one enemy tower.
							swordObject.transform.position = new Vector3(player2Castle.towers[0].transform.position.x - 3 + 0.1f*i, player2Castle.towers[0].transform.position.y, swordObject.transform.position.z);
							swordObject.MoveToGround();
							swordObject.moves = false;
						}
						for(int i = 1 ; i <= 3 ; i++) {
							Archer archerObject = Instantiate(UnitsLogic.instance.unitArcherPrefab).GetComponent<Archer>();
							archerObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							archerObject.SetCastle(player2Castle);
							archerObject.transform.position = new Vector3(player2Castle.towers[0].transform.position.x - 2 + 0.1f*i, player2Castle.towers[0].transform.position.y, archerObject.transform.position.z);
							archerObject.MoveToGround();
							archerObject.moves = false;
						}
						for(int i = 1 ; i <= 3 ; i++) {
							Archer archerObject = Instantiate(UnitsLogic.instance.unitArcherPrefab).GetComponent<Archer>();
							archerObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							archerObject.SetCastle(player2Castle);
							archerObject.transform.position = new Vector3(player2Castle.towers[0].transform.position.x - 0.1f*i, player2Castle.towers[0].transform.position.y, archerObject.transform.position.z);
							archerObject.MoveToGround();
							archerObject.moves = false;
						}
						for(int i = 1 ; i <= 3 ; i++) {
							Mace maceObject = Instantiate(UnitsLogic.instance.unitMacePrefab).GetComponent<Mace>();
							maceObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							maceObject.SetCastle(player2Castle);
							maceObject.transform.position = new Vector3(player2Castle.towers[0].transform.position.x + 2 + 0.1f*i, player2Castle.towers[0].transform.position.y, maceObject.transform.position.z);
							maceObject.MoveToGround();
							maceObject.moves = false;
						}
						// Only two healers here, at tower x + 3.1 and + 3.2.
						for(int i = 1 ; i <= 2 ; i++) {
							Heal healObject = Instantiate(UnitsLogic.instance.unitHealPrefab).GetComponent<Heal>();
							healObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							healObject.SetCastle(player2Castle);
							healObject.transform.position = new Vector3(player2Castle.towers[0].transform.position.x + 3 + 0.1f*i, player2Castle.towers[0].transform.position.y, healObject.transform.position.z);
							healObject.MoveToGround();
							healObject.moves = false;
						}
						for(int i = 1 ; i <= 3 ; i++) {
							Archer archerObject = Instantiate(UnitsLogic.instance.unitArcherPrefab).GetComponent<Archer>();
							archerObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							archerObject.SetCastle(player2Castle);
							archerObject.transform.position = new Vector3(player2Castle.transform.position.x - 0.1f*i, player2Castle.transform.position.y, archerObject.transform.position.z);
							archerObject.MoveToGround();
							archerObject.moves = false;		
						}
						break;
					case 3:
						// Level 3 loops start at i = 0, so the first unit of each group stands
						// exactly at its offset, e.g. tower x - 3 for the swords.
						for(int i = 0 ; i < 5 ; i++) {
							Sword swordObject = Instantiate(UnitsLogic.instance.unitSwordPrefab).GetComponent<Sword>();
							swordObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							swordObject.SetCastle(player2Castle);
							swordObject.transform.position = new Vector3(player2Castle.towers[0].transform.position.x - 3 - 0.1f*i, player2Castle.towers[0].transform.position.y, swordObject.transform.position.z);
							swordObject.MoveToGround();
							swordObject.moves = false;
						}
						for(int i = 0 ; i < 5 ; i++) {
							Archer archerObject = Instantiate(UnitsLogic.instance.unitArcherPrefab).GetComponent<Archer>();
							archerObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							archerObject.SetCastle(player2Castle);
							archerObject.transform.position = new Vector3(player2Castle.towers[0].transform.position.x - 2 - 0.1f*i, player2Castle.towers[0].transform.position.y, archerObject.transform.position.z);
							archerObject.MoveToGround();
							archerObject.moves = false;
						}
						Dragon dragonObject2 = Instantiate(UnitsLogic.instance.unitDragonPrefab).GetComponent<Dragon>();
						dragonObject2.transform.parent = UnitsLogic.instance.gameObject.transform;
						dragonObject2.SetCastle(player2Castle);
						dragonObject2.transform.position = new Vector3(player2Castle.towers[0].transform.position.x - 0.1f, player2Castle.towers[0].transform.position.y, dragonObject2.transform.position.z);
						dragonObject2.MoveToGround();
						dragonObject2.moves = false;
						for(int i = 0 ; i < 3 ; i++) {
							Archer archerObject = Instantiate(UnitsLogic.instance.unitArcherPrefab).GetComponent<Archer>();
							archerObject.transform.parent = UnitsLogic.instance.gameObject.transform;
							archerObject.SetCastle(player2Castle);
							archerObject.transform.position = new Vector3(player2Castle.towers[0].transform.position.x - 0.1f*i, player2Castle.towers[0].transform.position.y, archerObject.transform.position.z);
							archerObject.MoveToGround();
							archerObject.moves = false;
						}
						Heal healObject1 = Instantiate(UnitsLogic.instance.unitHealPrefab).GetComponent<Heal>();
						healObject1.transform.parent = UnitsLogic.instance.gameObject.transform;
						healObject1.SetCastle(player2Castle);
						healObject1.transform.position = new Vector3(player2Castle.towers[0].transform.position.x + 0.4f, player2Castle.towers[0].transform.position.y, healObject1.transform.position.z);
						healObject1.MoveToGround();
						healObject1.moves = false;
						// The second dragon stands just left of the enemy castle, at the tower's
						// height.
						Dragon dragonObject1 = Instantiate(UnitsLogic.instance.unitDragonPrefab).GetComponent<Dragon>();
						dragonObject1.transform.parent = UnitsLogic.instance.gameObject.transform;
						dragonObject1.SetCastle(player2Castle);
						dragonObject1.transform.position = new Vector3(player2Castle.transform.position.x - 0.1f, player2Castle.towers[0].transform.position.y, dragonObject2.transform.position.z);
						dragonObject1.MoveToGround();
						dragonObject1.moves = false;
						break;
					case 4:
						tutorialPanel4.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
						// In level 4 the player castle gets a CastleFreeSpawn component; its
						// tutorial panel stays for 30 seconds in Update rather than 15.
						player1Castle.gameObject.AddComponent<CastleFreeSpawn>();
						break;
					case 5:
						tutorialPanel5.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
						break;
				}
			}
			else {
				instructionsPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
				
				BaseSingleton<SoundManager>.instance.PlayLevelMusic();
				gameStarted = true;
			}
		}
		
		/// <summary>
		/// Sets up the main camera's LevelCamera to follow horizontally only, bounded to x
		/// 0..mapLength and y 0..8, starting at the map's center. zoomMax grows with map width and
		/// shrinks on wider screens: mapLength 30 on a 16:9 screen gives 30 / 1.778 / 2 ≈ 8.4,
		/// against zoomMin 4.
		/// </summary>
		void SetCameraSettings() {
			cam = Camera.main.GetComponent<LevelCamera>();
			cam.followX = true;
			cam.followY = false;
			cam.canMove = true;
			cam.boundX = true;
			cam.leftBound = 0;
			cam.rightBound = mapLength;
			cam.boundY = true;
			cam.bottomBound = 0f;
			cam.topBound = 8;
			cam.startPosX = mapLength / 2;
			cam.startPosY = 4;
			cam.canDrag = true;
			cam.canZoom = true;
			cam.boundZoom = true;
			cam.zoomMin = 4;
			cam.zoomStart = 4;
			cam.zoomMax = mapLength / Camera.main.aspect / 2;
			cam.canWheel = false;
			cam.canPinch = false;
			cam.canSwipe = false;
			cam.canPress = true;
			// All settings are assigned before these calls so the reset and start use the values
			// for this level.
			cam.ResetCamera();
			cam.StartCamera();
		}
		
		/// <summary>
		/// Does nothing until the game has started, while paused, or after the result is decided,
		/// so gameTime counts only live play.
		/// </summary>
		void Update () {
			if(!gameDone && gameStarted && !BaseSingleton<StateManager>.instance.paused) {
				gameTime += Time.deltaTime;
				
				if(BaseSingleton<StateManager>.instance.gameMode == GameMode.Story) {
					// Each tutorial panel fades out once play time passes its threshold; the
					// activeSelf check skips panels that Start left off or that have already
					// closed.
					if(gameTime > 15 && tutorialPanel1.activeSelf)
						tutorialPanel1.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
					if(gameTime > 15 && tutorialPanel2.activeSelf)
						tutorialPanel2.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
					if(gameTime > 30 && tutorialPanel4.activeSelf)
						tutorialPanel4.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
					if(gameTime > 15 && tutorialPanel5.activeSelf)
						tutorialPanel5.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
				}
				else {
					// Outside story mode, play time is also added to the ad manager's lastAdTime.
					BaseSingleton<AdManager>.instance.lastAdTime += Time.deltaTime;
				}
				
				// Checked before input, so on the frame a castle falls Escape is ignored; gameDone
				// is set first so GameOver runs once.
				if(player1Castle.health <= 0 || player2Castle.health <= 0) {
					gameDone = true;
					GameOver();
				}
				else {
					if(Input.GetKeyDown(KeyCode.Escape)) {
						PauseGame(true);
					}
					
					// Editor-only test keys: 1 and 2 deal 100 damage to each castle, 3 and 4 to
					// each side's first tower, which needs that side to have at least one tower.
					if(Application.isEditor) {
						if(Input.GetKeyDown(KeyCode.Alpha1)) {
							player1Castle.TakeDamage(100);
						}
						if(Input.GetKeyDown(KeyCode.Alpha2)) {
							player2Castle.TakeDamage(100);
						}
						if(Input.GetKeyDown(KeyCode.Alpha3)) {
							player1Castle.towers[0].TakeDamage(100);
						}
						if(Input.GetKeyDown(KeyCode.Alpha4)) {
							player2Castle.towers[0].TakeDamage(100);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// PauseGame(false) freezes play and hides the HUD without showing the pause panel, then
		/// music is unmuted again because PauseGame muted it. The result panel, song and saved data
		/// then depend on mode and on which castle fell.
		/// </summary>
		void GameOver() {
			HidePanels();
			PauseGame(false);
			BaseSingleton<SoundManager>.instance.MuteMusic(false);
			
			if(BaseSingleton<StateManager>.instance.gameMode == GameMode.Story) {
				if(player1Castle.health <= 0) {
					BaseSingleton<SoundManager>.instance.PlaySound(gameObject, lostSong, 0.5f, false);
					
					// A story defeat switches the panel on directly instead of running its
					// transition.
					defeatPanel.SetActive(true);
				}
				else {
					// A win stores 1 under "Level" + gameNum and adds the next level's key with 0
					// only if it is missing, so an earlier 1 is never overwritten; winning level 2
					// writes Level2 = 1 and Level3 = 0 if absent.
					PlayerPrefs.SetInt("Level" + BaseSingleton<StateManager>.instance.gameNum, 1);
					if(!PlayerPrefs.HasKey("Level" + (BaseSingleton<StateManager>.instance.gameNum+1)))
						PlayerPrefs.SetInt("Level" + (BaseSingleton<StateManager>.instance.gameNum+1), 0);
					
					PlayerPrefs.Save();
					
					// Finishing level 5 shows the final story panel; HideLastStory later swaps it
					// for the campaign victory panel.
					if(BaseSingleton<StateManager>.instance.gameNum >= 5) {
						BaseSingleton<SoundManager>.instance.PlaySound(gameObject, winSong, 0.5f, false);
						
						BaseSingleton<SocialManager>.instance.CompleteAchievement(SocialManager.AchievementsName.Story_Complete);
						
						storyPanels[5].GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
					}
					else {
						BaseSingleton<SoundManager>.instance.PlaySound(gameObject, winSong, 0.5f, false);
						
						victoryLevelPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
					}
				}
			}
			else if(BaseSingleton<StateManager>.instance.gameMode == GameMode.Quick) {
				// Stores the best (lowest) winning time in seconds, per difficulty, under this
				// key.
				string key = "Quick" + BaseSingleton<StateManager>.instance.gameNum;
				
				if(player1Castle.health <= 0) {
					BaseSingleton<SoundManager>.instance.PlaySound(gameObject, lostSong, 0.5f, false);
					
					defeatPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
					
					currentScoreText.text = "TIME --:--";
				}
				else {
					BaseSingleton<SoundManager>.instance.PlaySound(gameObject, winSong, 0.5f, false);
					
					victoryQuickPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();

					// Leaderboards get milliseconds, rounded: 83.4567 seconds is sent as 83457.
					currentScoreText.text = "TIME " + Base.BaseQuick.SecondsToTimeString(instance.gameTime, false, false, true, false);

					switch(BaseSingleton<StateManager>.instance.gameNum) {
						case 1:
							BaseSingleton<SocialManager>.instance.CompleteAchievement(SocialManager.AchievementsName.QuickPlay_Easy);
							BaseSingleton<SocialManager>.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.QuickPlay_Easy, Mathf.RoundToInt(instance.gameTime * 1000));
							break;
						case 2:
							BaseSingleton<SocialManager>.instance.CompleteAchievement(SocialManager.AchievementsName.QuickPlay_Normal);
							BaseSingleton<SocialManager>.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.QuickPlay_Normal, Mathf.RoundToInt(instance.gameTime * 1000));
							break;
						case 3:
							BaseSingleton<SocialManager>.instance.CompleteAchievement(SocialManager.AchievementsName.QuickPlay_Hard);
							BaseSingleton<SocialManager>.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.QuickPlay_Hard, Mathf.RoundToInt(instance.gameTime * 1000));
							break;
					}

					// Only a faster time replaces the saved one: a stored 90 is overwritten by
					// 83.5 but not by 95.
					if(!PlayerPrefs.HasKey(key) || PlayerPrefs.GetFloat(key) > instance.gameTime) {
						PlayerPrefs.SetFloat(key, instance.gameTime);
						PlayerPrefs.Save();
					}
				}

				// The best time shows on both win and loss; with no saved win yet it reads --:--.
				if(PlayerPrefs.HasKey(key)) {
					bestScoreText.text = "BEST " + Base.BaseQuick.SecondsToTimeString(PlayerPrefs.GetFloat(key), false, false, true, false);
				}
				else {
					bestScoreText.text = "BEST --:--";
				}
			}
			else if(BaseSingleton<StateManager>.instance.gameMode == GameMode.Versus) {
				// Both outcomes play the win song, and the map-size achievement is granted
				// whichever player won.
				if(player1Castle.health <= 0) {
					BaseSingleton<SoundManager>.instance.PlaySound(gameObject, winSong, 0.5f, false);
					
					player2VictoryPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
				}
				else {
					BaseSingleton<SoundManager>.instance.PlaySound(gameObject, winSong, 0.5f, false);
					
					player1VictoryPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
				}
				
				switch(BaseSingleton<StateManager>.instance.gameNum) {
					case 1:
						BaseSingleton<SocialManager>.instance.CompleteAchievement(SocialManager.AchievementsName.Versus_Small);
						break;
					case 2:
						BaseSingleton<SocialManager>.instance.CompleteAchievement(SocialManager.AchievementsName.Versus_Medium);
						break;
					case 3:
						BaseSingleton<SocialManager>.instance.CompleteAchievement(SocialManager.AchievementsName.Versus_Large);
						break;
				}
			}
		}
		
		/// <summary>
		/// Plays the campaign song and replaces the final story panel with the campaign victory
		/// panel.
		/// </summary>
		public void HideLastStory() {
			BaseSingleton<SoundManager>.instance.PlaySound(gameObject, winCampaignSong, 0.5f, false);
			
			storyPanels[5].GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			victoryCampaignPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
		}
		
		/// <summary>
		/// Mutes music, sets the shared pause flag and fades out the HUD; GameOver passes false so
		/// the pause panel stays hidden behind the result.
		/// </summary>
		public void PauseGame(bool showPausePanel) {
			BaseSingleton<SoundManager>.instance.MuteMusic(true);
		
			HidePanels();
			BaseSingleton<StateManager>.instance.Pause(true);
			
			pauseButton.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			slider1.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			slider2.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			miniMap.gameObject.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			
			if(showPausePanel) {
				pausePanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
			}
		}

		/// <summary>
		/// In story mode the first call is what starts play: it starts level music and sets
		/// gameStarted so Update begins counting. The second slider appears only in Versus.
		/// </summary>
		public void UnpauseGame() {
			BaseSingleton<SoundManager>.instance.MuteMusic(false);
		
			if(!gameStarted) {
				BaseSingleton<SoundManager>.instance.PlayLevelMusic();
				gameStarted = true;
			}
			
			HidePanels();
			BaseSingleton<StateManager>.instance.Pause(false);
			
			slider1.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
			pauseButton.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
			
			if(BaseSingleton<StateManager>.instance.gameMode == GameMode.Versus) {
				slider2.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
			}
			else {
				slider2.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			}
			
			miniMap.gameObject.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
		}

		/// <summary>
		/// Reloads the current scene; HideElements is passed as the load callback.
		/// </summary>
		public void RestartGame() {
			loadingPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
			BaseSingleton<StateManager>.instance.LoadScene(SceneManager.GetActiveScene().name, true, true, () => {
				HideElements();
			}, 0.5f, 0.5f, false);
		}

		/// <summary>
		/// gameNum is raised before the reload, so the new scene's CreateCastlesAndTowers builds
		/// the next level.
		/// </summary>
		public void NextLevel() {
			BaseSingleton<StateManager>.instance.gameNum++;
			
			loadingPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
			BaseSingleton<StateManager>.instance.LoadScene(SceneManager.GetActiveScene().name, true, true, () => {
				HideElements();
			}, 0.5f, 0.5f, false);
		}
		
		/// <summary>
		/// Fades out the story, result, pause and instruction panels; Start, GameOver, PauseGame
		/// and UnpauseGame all call this first.
		/// </summary>
		void HidePanels() {
			foreach(GameObject storyPanel in storyPanels) {
				storyPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			}
			
			victoryPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			defeatPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			player1VictoryPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			player2VictoryPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			pausePanel.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			instructionsPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
		}

		/// <summary>
		/// Story levels below 5 return to the Map scene; every other case, including leaving after
		/// the final story level, goes to MainMenu.
		/// </summary>
		public void ExitGame() {
			if(BaseSingleton<StateManager>.instance.gameMode == GameMode.Story && BaseSingleton<StateManager>.instance.gameNum < 5) {
				loadingPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
				BaseSingleton<StateManager>.instance.LoadScene("Map", true, true, () => {
					HideElements();
				}, 2f, 0.5f, false);
			}
			else {
				loadingPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionIn();
				BaseSingleton<StateManager>.instance.LoadScene("MainMenu", true, true, () => {
					HideElements();
				}, 2f, 0.5f, false);
			}
		}
		
		/// <summary>
		/// Passed as the callback to every LoadScene call here. It fades out the loading panel,
		/// covers the screen with the black square, destroys the UnitsLogic object with the units
		/// parented under it, hides the tutorial panels and switches to unmuted menu music.
		/// </summary>
		void HideElements() {
			loadingPanel.GetComponent<Base.BaseTransitionUI>().StartTransitionOut();
			blackSquare.GetComponent<Base.BaseTransition2D>().StartTransitionIn();
		
			Destroy(UnitsLogic.instance.gameObject);
			
			tutorialPanel1.SetActive(false);
			tutorialPanel2.SetActive(false);
			tutorialPanel4.SetActive(false);
			tutorialPanel5.SetActive(false);		
			
			BaseSingleton<SoundManager>.instance.PlayMenuMusic();
			BaseSingleton<SoundManager>.instance.MuteMusic(false);
		}
	}
}
