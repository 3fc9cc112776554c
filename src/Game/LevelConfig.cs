/*
 * Holds game-wide tuning values as mutable statics that the managers and gameplay code read, so
 * changing one affects every reader.
 */
using UnityEngine;

namespace Game
{
	public class LevelConfig
	{
		/// <summary>
		/// Read once in AdManager.Start, so changing it later does not turn ads on or off.
		/// </summary>
		public static bool publish_ads = true;
		/// <summary>
		/// Compared with AdManager.lastAdTime on each ShowAd call, so changes apply immediately.
		/// </summary>
		public static float publish_adsInterval = 60.0f;

		/// <summary>
		/// Checked on every Activate and Authenticate call.
		/// </summary>
		public static bool publish_socials = true;

		public static int minimap_length = 800;

		public static int units_capacityStart = 25;
		public static int units_capacityTower = 10;
		public static float training_totalTime = 7.0f;

		// Castles
		public static float castle_health = 100.0f;
		public static float castle_attackRate = 1.0f;
		public static float castle_attackDistance = 1.8f;
		public static float castle_attackDamage = 2.0f;
		public static float castle_attackBlast = 0.4f;
		/// <summary>
		/// About 0.000278, the same value as for towers.
		/// </summary>
		public static float castle_regeneration = 1.0f / 3600.0f;
		/// <summary>
		/// castle_offset and tower_offset differ only in x, 0.25 against 0.
		/// </summary>
		public static Vector2 castle_offset = new Vector2(0.25f, 0.5f);

		// Towers
		public static float tower_health = 80.0f;
		public static float tower_attackRate = 0.3f;
		public static float tower_attackDistance = 1.8f;
		public static float tower_attackDamage = 1.0f;
		/// <summary>
		/// Tower blast is 0, against 0.4 for the castle, though both reach 1.8.
		/// </summary>
		public static float tower_attackBlast = 0.0f;
		public static float tower_regeneration = 1.0f / 3600.0f;
		/// <summary>
		/// 5% of tower_health is 4.0.
		/// </summary>
		public static float tower_reviveHealthPercent = 0.05f;
		public static Vector2 tower_offset = new Vector2(0.0f, 0.5f);

		// Units
		public static float sword_health = 8.0f;
		/// <summary>
		/// Every unit shares a speed of 0.3.
		/// </summary>
		public static float sword_speed = 0.3f;
		public static int sword_unitCost = 1;
		public static float sword_attackRate = 2.0f;
		public static float sword_attackDistance = 0.4f;
		public static float sword_attackDamage = 1.0f;
		public static float sword_attackBlast = 0.0f;
		/// <summary>
		/// Sword and mace have ground-only flags, while archer, heal and dragon target both ground
		/// and air.
		/// </summary>
		public static bool sword_attacksGround = true;
		public static bool sword_attacksAir = false;

		public static float archer_health = 5.0f;
		public static float archer_speed = 0.3f;
		public static int archer_unitCost = 1;
		public static float archer_attackRate = 2.0f;
		/// <summary>
		/// At 1.4, against the sword's 0.4, this is the widest reach among the damage-dealing
		/// units.
		/// </summary>
		public static float archer_attackDistance = 1.4f;
		public static float archer_attackDamage = 1.0f;
		public static float archer_attackBlast = 0.0f;
		public static bool archer_attacksGround = true;
		public static bool archer_attacksAir = true;

		public static float heal_health = 3.0f;
		public static float heal_speed = 0.3f;
		public static int heal_unitCost = 2;
		public static float heal_attackRate = 1.0f;
		public static float heal_attackDistance = 1.7f;
		/// <summary>
		/// The only negative attackDamage in the table, and heal is also the frailest unit at 3.0
		/// health.
		/// </summary>
		public static float heal_attackDamage = -1.0f;
		public static float heal_attackBlast = 0.0f;
		public static bool heal_attacksGround = true;
		public static bool heal_attacksAir = true;

		public static float mace_health = 15.0f;
		public static float mace_speed = 0.3f;
		/// <summary>
		/// Costs three times a sword for nearly twice the health, double the damage and added
		/// blast.
		/// </summary>
		public static int mace_unitCost = 3;
		public static float mace_attackRate = 2.0f;
		public static float mace_attackDistance = 0.4f;
		public static float mace_attackDamage = 2.0f;
		public static float mace_attackBlast = 0.4f;
		public static bool mace_attacksGround = true;
		public static bool mace_attacksAir = false;

		public static float dragon_health = 10.0f;
		public static float dragon_speed = 0.3f;
		public static int dragon_unitCost = 3;
		public static float dragon_attackRate = 2.0f;
		public static float dragon_attackDistance = 1.2f;
		public static float dragon_attackDamage = 2.0f;
		public static float dragon_attackBlast = 0.4f;
		public static bool dragon_attacksGround = true;
		public static bool dragon_attacksAir = true;

		// Powers
		public static float storm_percent = 0.25f;

		public static float boost_time = 3.0f;
		public static float boost_percent = 0.5f;

		// Bonus
		public static float bonus_speedFactor = 0.02f;
		public static float bonus_speedMax = 1.00f;
	}
}
