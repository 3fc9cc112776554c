// Stand-in for the Unity engine's scene loading: the host registers a builder per scene name,
// and loading a scene runs its builder after the old scene's objects are gone. Loads queue up: a
// load waits until every earlier one has been activated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation
	{
		internal string scene;
		internal SceneManagement.LoadSceneMode mode;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		public float progress => isDone ? 1 : SceneManagement.SceneManager.queue[0] == this ? 0.9f : 0;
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
		internal static List<AsyncOperation> queue = new List<AsyncOperation>();

		public static void Register(string name, Action build) => builders[name] = build;
		public static Scene GetActiveScene() => new Scene { name = active };
		public static void LoadScene(string name) => LoadSceneAsync(name);
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
			var op = new AsyncOperation { scene = name, mode = mode };
			queue.Add(op);
			return op;
		}

		internal static void SwitchIfPending()
		{
			if (queue.Count == 0 || !queue[0].allowSceneActivation) return;
			AsyncOperation op = queue[0];
			queue.RemoveAt(0);
			if (op.mode == LoadSceneMode.Single) { Engine.UnloadScene(); active = op.scene; }
			Engine.Build(builders[op.scene]);
			op.isDone = true;
		}

		internal static void Reset() { queue.Clear(); active = ""; }
	}
}
