// G6 to G10: level set-up, training, battle, spells and the computer opponent.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Example;
using Game;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Checks level behaviour through the Play helpers. Each test builds a level with Play.Level,
	/// which starts from fresh saved data with seed 1, loads the level scene and presses Play. The
	/// test then drives it with timed "wait" and "press" commands and reads fields of LevelLogic,
	/// its castles and the pooled units. Several tests move units by hand, stop them from moving or
	/// turn off attacks, so that a single mechanism can be checked with exact numbers.
	/// </summary>
	public class LevelTests
	{
		[Fact]
		public void VersusLevelSetsUpBothSidesCameraAndMiniMap()
		{
			LevelLogic level = Play.Level(GameMode.Versus, 3);
			Assert.Equal(40, level.mapLength);
			Assert.Equal(3, level.player1Castle.towers.Count);
			Assert.Equal(3, level.player2Castle.towers.Count);
			Assert.True(level.player2Castle.playerControlled);
			Assert.False(level.player2Castle.autoSpawns);
			// With a map length of 40, castle two stands 0.25 short of the far end.
			Assert.Equal(39.75f, level.player2Castle.transform.position.x, 3);
			Assert.True(level.slider2.activeSelf);
			// Only player two's active markers are counted, and the minimap is expected to hold
			// the same number of children, 8.
			Assert.Equal(8, level.unitMarkers.Count(m => m.gameObject.activeSelf && m.progressSlider.playerNum == 2));
			Assert.Equal(8, level.miniMap.transform.childCount);
			float camX = Camera.main.transform.position.x;
			// The camera only has to sit somewhere in the middle stretch of the 40-long map, so an
			// exact position is not pinned.
			Assert.InRange(camX, 15, 25);
		}

		[Fact]
		public void StoryLevelsShowTheirMarkersAndSetTheComputerUp()
		{
			LevelLogic level = Play.Level(GameMode.Story, 1);
			// Distinct is used because the same order can appear on more than one marker, so story
			// 1 should light only orders 1 and 2.
			Assert.Equal(new[] { 1, 2 }, level.unitMarkers.Where(m => m.gameObject.activeSelf).Select(m => m.order).Distinct());
			Assert.False(level.player2Castle.attacks);
			Assert.Single(level.player1Castle.towers);

			level = Play.Level(GameMode.Story, 4);
			Assert.Equal(new[] { 3, 5, 7 }, level.unitMarkers.Where(m => m.gameObject.activeSelf).Select(m => m.order).Distinct());
			Assert.Equal(0.7f, level.player2Castle.handicap);
			Assert.True(level.player2Castle.autoSpawns);
			Assert.NotNull(level.player1Castle.GetComponent<CastleFreeSpawn>());
		}

		[Fact]
		public void TheBarFillsLightsMarkersAndTrainsWithinCapacity()
		{
			LevelLogic level = Play.Level(GameMode.Quick, 1);
			Castle castle = level.player1Castle;
			// Pressing before the bar has reached order 2 trains nothing, so the count stays at 0.
			Play.Run("press P1-2");
			Assert.Equal(0, castle.unitCount);
			Play.Run("wait 2");
			Assert.Equal(2, castle.currentOrder);
			Assert.Equal("reached", level.unitMarkers[1].GetComponent<Image>().sprite.name);
			Assert.Equal("available", level.unitMarkers[2].GetComponent<Image>().sprite.name);
			// After 2 seconds the bar has passed order 2, and the fill is checked loosely between
			// 0.25 and 0.35 instead of at an exact value.
			Assert.InRange(level.slider1.GetComponent<ProgressSlider>().slider.fillAmount, 0.25f, 0.35f);
			Play.Run("press P1-2");
			// Training consumes the bar: the count goes to 1 and currentOrder drops back to 0, and
			// the label reads as count over capacity, 1/45.
			Assert.Equal(1, castle.unitCount);
			Assert.Equal(0, castle.currentOrder);
			Assert.Single(level.targets.OfType<Archer>());
			Assert.Equal("1/45", level.unitCountLabel1.text);

			// Forcing the count up to the capacity of 45 must block the next order-1 press, so no
			// sword for this castle appears and the archer count stays at one.
			castle.unitCount = 45;
			Play.Run("wait 2", "press P1-1");
			Assert.Single(level.targets.OfType<Archer>());
			Assert.DoesNotContain(level.targets.OfType<Sword>(), s => s.castle == castle);
		}

		[Fact]
		public void ExtraSpeedGrowsWithGameTimeUpToItsMaximum()
		{
			LevelLogic level = Play.Level(GameMode.Versus, 1);
			Play.Run("wait 10");
			// Ten seconds of play give +20%; setting gameTime to 100 should show the capped +100%
			// on the second player's label.
			Assert.Equal("+20%", level.timeExtraSpeedLabel1.text);
			level.gameTime = 100;
			Play.Run("wait 0.1");
			Assert.Equal("+100%", level.timeExtraSpeedLabel2.text);
		}

		[Fact]
		public void ASwordWalksToTheEnemyAndHurtsIt()
		{
			LevelLogic level = Play.Level(GameMode.Versus, 1);
			Sword sword = UnitsLogic.instance.GetSword(level.player1Castle);
			Tower tower = level.player2Castle.towers[0];
			// The tower's attacks are turned off so the sword survives the walk and the later hit
			// on the tower.
			tower.attacks = false;
			float start = sword.transform.position.x;
			Play.Run("wait 5");
			Assert.True(sword.transform.position.x > start + 1);
			MiniMapUnit marker = Object.FindObjectOfType<MiniMapUnit>();
			// The marker's local x is the world x scaled by minimap_length / mapLength, compared
			// to one decimal place.
			Assert.Equal(sword.transform.position.x * LevelConfig.minimap_length / level.mapLength, marker.transform.localPosition.x, 1);
			Play.Run("wait 60");
			Assert.True(tower.health < LevelConfig.tower_health);
		}

		[Fact]
		public void ArrowsAndFireBallsReachTheirTargetsWithBlast()
		{
			LevelLogic level = Play.Level(GameMode.Versus, 1);
			Archer archer = UnitsLogic.instance.GetArcher(level.player1Castle);
			Dragon dragon = UnitsLogic.instance.GetDragon(level.player1Castle);
			Mace target = UnitsLogic.instance.GetMace(level.player2Castle);
			Sword near = UnitsLogic.instance.GetSword(level.player2Castle);
			// All four units are frozen so that the distances set next stay fixed while the shots
			// fly.
			archer.moves = dragon.moves = target.moves = near.moves = false;
			// The shooters stand 1 unit from the mace, and the sword stands 0.2 beyond the mace.
			archer.SetPosX(8.5f); dragon.SetPosX(8.5f); target.SetPosX(9.5f); near.SetPosX(9.7f);
			Play.Run("wait 0.3");
			Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("FireBallEffect"));
			Play.Run("wait 0.7");
			Assert.True(level.archerAudioSource.isPlaying);
			Play.Run("wait 0.5");
			// The mace is expected to lose 1 + 2, while the sword, which stands near it, loses 2
			// from the blast.
			Assert.Equal(LevelConfig.mace_health - 1 - 2, target.health);
			Assert.Equal(LevelConfig.sword_health - 2, near.health);
		}

		[Fact]
		public void AHealerHealsAWoundedAllyAndHealthStaysWithinItsMaximum()
		{
			LevelLogic level = Play.Level(GameMode.Versus, 1);
			Heal heal = UnitsLogic.instance.GetHeal(level.player1Castle);
			Mace ally = UnitsLogic.instance.GetMace(level.player1Castle);
			heal.moves = ally.moves = false;
			heal.SetPosX(3); ally.SetPosX(4);
			// Damage below the maximum shows the ally's health bar.
			ally.TakeDamage(10);
			Assert.True(ally.healthBar.GetParent().activeSelf);
			Play.Run("wait 2");
			// Two seconds beside the healer give back 2 of the 10 lost points.
			Assert.Equal(LevelConfig.mace_health - 10 + 2, ally.health);
			// Negative damage heals: a heal of 100 is clamped to mace_health, and the bar hides
			// again at full health.
			ally.TakeDamage(-100);
			Assert.Equal(LevelConfig.mace_health, ally.health);
			Assert.False(ally.healthBar.GetParent().activeSelf);
		}

		[Fact]
		public void DeadUnitsGoBackToTheirPoolsAndFreeCapacity()
		{
			LevelLogic level = Play.Level(GameMode.Versus, 1);
			Castle castle = level.player1Castle;
			Play.Run("wait 1", "press P1-1");
			Sword sword = level.targets.OfType<Sword>().Single();
			Assert.Equal(1, castle.unitCount);
			// A kill should free one place of capacity, deactivate the sword and drop it from the
			// targets.
			sword.TakeDamage(100);
			Play.Run("wait 0.1");
			Assert.Equal(0, castle.unitCount);
			Assert.False(sword.gameObject.activeSelf);
			Assert.DoesNotContain(sword, level.targets);
			// The next request for a sword hands back the same pooled object, with its health
			// reset to full.
			Assert.Same(sword, UnitsLogic.instance.GetSword(castle));
			Assert.Equal(LevelConfig.sword_health, sword.health);
		}

		[Fact]
		public void TowersShootFallAndAreReborn()
		{
			LevelLogic level = Play.Level(GameMode.Versus, 1);
			Tower tower = level.player2Castle.towers[0];
			Sword sword = UnitsLogic.instance.GetSword(level.player1Castle);
			sword.moves = false;
			// Standing 1.5 in front of the tower, the frozen sword is close enough to be shot
			// within a second.
			sword.SetPosX(tower.transform.position.x - 1.5f);
			Play.Run("wait 1");
			Assert.True(sword.health < LevelConfig.sword_health);
			// While the tower stands, castle two's capacity includes units_capacityTower on top of
			// the starting capacity.
			Assert.Equal(LevelConfig.units_capacityStart + LevelConfig.units_capacityTower, level.player2Castle.Capacity());

			level.player2Castle.TakeDamage(10);
			Play.Run("wait 10");
			// From 90 after the hit, each of the 10 seconds is expected to add castle_health *
			// castle_regeneration.
			Assert.Equal(90 + 10 * LevelConfig.castle_health * LevelConfig.castle_regeneration, level.player2Castle.health, 2);
			tower.TakeDamage(1000);
			Play.Run("wait 0.1");
			Assert.True(tower.fallen);
			Assert.Equal(LevelConfig.units_capacityStart, level.player2Castle.Capacity());
			// A fallen tower is no longer offered as a target.
			Assert.Null(sword.GetClosestTarget(false));
			// After 181 seconds the tower should stand again, with tower_reviveHealthPercent of
			// tower_health.
			Play.Run("wait 181");
			Assert.False(tower.fallen);
			Assert.Equal(LevelConfig.tower_health * LevelConfig.tower_reviveHealthPercent, tower.health, 1);
		}

		[Fact]
		public void BoostSpeedsUpOwnUnitsAndStormHurtsEnemies()
		{
			LevelLogic level = Play.Level(GameMode.Versus, 1);
			Sword own = UnitsLogic.instance.GetSword(level.player1Castle);
			Mace enemy = UnitsLogic.instance.GetMace(level.player2Castle);
			// The test waits 7 seconds before casting, so the spell can be used.
			Play.Run("wait 7", "press P1-3");
			Assert.Equal(LevelConfig.boost_time, own.boost, 1);
			Assert.NotNull(own.speedEffect);
			float before = own.transform.position.x;
			Play.Run("wait 2");
			// Over 2 seconds the boosted sword is expected to cover 2 * sword_speed * (1 +
			// boost_percent).
			Assert.Equal(2 * LevelConfig.sword_speed * (1 + LevelConfig.boost_percent), own.transform.position.x - before, 2);
			Assert.Equal(0, enemy.boost);

			// Storm takes storm_percent of the enemy mace's full health and leaves the player's
			// own sword untouched.
			Play.Run("wait 7", "press P1-5");
			Assert.Equal(LevelConfig.mace_health * (1 - LevelConfig.storm_percent), enemy.health);
			Assert.Equal(LevelConfig.sword_health, own.health);
			Assert.NotNull(enemy.stormEffect);
		}

		[Fact]
		public void TheComputerTrainsForCastleTwoAndFreeSpawnForCastleOneInStoryFour()
		{
			// In quick mode only the computer trains within 30 seconds; castle one gets no units
			// because nothing was pressed for it.
			LevelLogic level = Play.Level(GameMode.Quick, 1);
			Play.Run("wait 30");
			Assert.Contains(level.targets.OfType<Unit>(), u => u.castle == level.player2Castle);
			Assert.DoesNotContain(level.targets.OfType<Unit>(), u => u.castle == level.player1Castle);

			level = Play.Level(GameMode.Story, 4);
			// In story 4, CastleFreeSpawn should produce exactly one unit for castle one by 7.1
			// seconds, and its pressTime is expected to equal training_totalTime.
			Play.Run("wait 7.1");
			Assert.Single(level.targets.OfType<Unit>(), u => u.castle == level.player1Castle);
			Assert.Equal(LevelConfig.training_totalTime, level.player1Castle.pressTime);
		}
	}
}
