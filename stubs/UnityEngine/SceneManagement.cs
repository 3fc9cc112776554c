// Stand-in for the Unity engine's scene loading: the host registers a builder per scene name,
// and loading a scene runs its builder after the old scene's objects are gone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation
	{
		internal string scene;
		internal SceneManagement.LoadSceneMode mode;
		bool allow = true;
		internal bool isDone;
		public float progress => isDone ? 1 : 0.9f;
		public bool allowSceneActivation
		{
			get => allow;
			set { allow = value; if (value && !isDone) SceneManagement.SceneManager.pending = this; }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public struct Scene { public string name; }

	public static class SceneManager
	{
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string active = "";
		internal static AsyncOperation pending;

		public static void Register(string name, Action build) => builders[name] = build;
		public static Scene GetActiveScene() => new Scene { name = active };
		public static void LoadScene(string name) => LoadSceneAsync(name);
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
			var op = new AsyncOperation { scene = name, mode = mode };
			pending = op;
			return op;
		}

		internal static void SwitchIfPending()
		{
			AsyncOperation op = pending;
			if (op == null || !op.allowSceneActivation) return;
			pending = null;
			if (op.mode == LoadSceneMode.Single) { Engine.UnloadScene(); active = op.scene; }
			Engine.Build(builders[op.scene]);
			op.isDone = true;
		}

		internal static void Reset() { pending = null; active = ""; }
	}
}
