/*
 * The game's own instance of the shared input manager base, adding nothing.
 */
using UnityEngine;
using Base;

namespace Game
{
	public class InputManager : BaseInputManager<InputManager>
	{
	}
}
