/*
 * Gives scene scripts cached references to the state, sound and input managers, read from their
 * BaseSingleton instances in Awake for subclasses to use.
 */
using UnityEngine;


namespace Base
{
  public class BaseSceneLogic : BaseMonoBehaviour
  {
    protected Game.StateManager stateManager;
    protected Game.SoundManager soundManager;
    protected Game.InputManager inputManager;

    protected virtual void Awake()
    {
      stateManager = BaseSingleton<Game.StateManager>.instance;
      soundManager = BaseSingleton<Game.SoundManager>.instance;
      inputManager = BaseSingleton<Game.InputManager>.instance;
    }
  }
}
