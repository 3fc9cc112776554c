/*
 * Cycles an Animator integer parameter, named by varName, from minAnimState to maxAnimState, one
 * step every changeTime seconds, then wraps back to the minimum; with the defaults it goes 0, 1,
 * 2, 3, 0. Without an Animator the counter still runs, but nothing is set.
 */
using UnityEngine;

namespace Base
{
	public class BaseTestAnimations : MonoBehaviour 
	{
		public int minAnimState = 0;
		public int maxAnimState = 3;

		public string varName = "AnimState";
		public float changeTime = 2f;
		public bool useScaledTime = true;
		
		protected float time;

		protected int animState;
		
		protected Animator animator;
		
		protected virtual void Start () 
		{
			animator = GetComponent<Animator>();

			animState = minAnimState;

			if (animator != null)
			{
				animator.SetInteger(varName, animState);
			}
		}
		
		protected virtual void Update () 
		{
			time += (useScaledTime) ? Time.deltaTime : Time.unscaledDeltaTime;

			if (time >= changeTime)
			{
				animState++;

				time = 0;

				if (animState > maxAnimState)
				{
					animState = minAnimState;
				}

				if (animator != null)
				{
					animator.SetInteger(varName, animState);
				}
			}
		}
	}
}
