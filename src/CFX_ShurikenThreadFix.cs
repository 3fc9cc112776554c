/*
 * On enable, stops and clears every particle system in the hierarchy, then restarts them all one
 * frame later.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	ParticleSystem[] systems;
	
	void OnEnable()
	{
		// Cached so that WaitFrame restarts the same set that was stopped here.
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem s in systems)
		{
			s.Stop(true);
			s.Clear(true);
		}
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame()
	{
		//wait for a frame so that the game object has a chance to finish initializing
		yield return null;

		foreach (ParticleSystem s in systems)
		{
			s.Play(true);
		}
	}
}
