/*
 * The game's choices: the mode being played, the five kinds of unit and the two spells. A marker
 * whose spell is None stands for its unit type.
 */
namespace Game {
	public enum GameMode {
		Story,
		Quick,
		Versus
	}

	public enum UnitType {
		Sword,
		Archer,
		Heal,
		Mace,
		Dragon
	}

	public enum SpellType {
		None,
		Boost,
		Storm
	}
}
