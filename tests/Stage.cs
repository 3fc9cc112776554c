// Builds a few objects as a scene would hold them, for the Base library's callers.
using System;
using UnityEngine;
using Example;

namespace Tests
{
	public static class Stage
	{
		public static void New()
		{
			Engine.Reset();
			PlayerPrefs.Load(null);
		}

		public static GameObject Make(string name, params Type[] components)
		{
			GameObject g = null;
			Engine.Build(() =>
			{
				g = new GameObject(name);
				foreach (Type t in components) g.AddComponent(t);
			});
			return g;
		}

		public static void Wait(float seconds) => Runner.Wait(seconds);
	}
}
