/*
 * Adds the selected game mode and game number to the shared state.
 */
using UnityEngine;
using Base;

namespace Game
{
	public class StateManager : BaseStateManager<StateManager>
	{
		public GameMode gameMode = GameMode.Quick;
		public int gameNum = 1;
	}
}
