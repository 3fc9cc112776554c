// Stand-in for the Unity engine's player loop: the host (the example) calls Engine.Frame, which
// runs Start, FixedUpdate, Update and coroutines for the active, enabled behaviours of
// the loaded scene, then the destroys and the scene switch that the frame asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> toDestroy = new List<Object>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool loading;
		internal static int frame;

		/// <summary>Keeps a host-built object out of the scene, as a prefab asset: it gets no messages.</summary>
		public static GameObject Prefab(GameObject g)
		{
			g.prefab = true;
			roots.Remove(g);
			return g;
		}

		/// <summary>Builds objects as a scene file would: they wake together once <paramref name="build"/> ends.</summary>
		public static void Build(Action build)
		{
			bool was = loading;
			loading = true;
			var before = new HashSet<GameObject>(roots);
			try { build(); }
			finally { loading = was; }
			if (!was)
				foreach (GameObject g in roots.Where(r => !before.Contains(r)).ToList())
					WakeTree(g);
		}

		/// <summary>Destroys every loaded object, kept ones too, and stops all coroutines.</summary>
		public static void Reset()
		{
			foreach (GameObject g in roots.ToList()) DestroyNow(g);
			roots.Clear(); coroutines.Clear(); toDestroy.Clear();
			Time.Reset();
			Input.Clear();
			SceneManagement.SceneManager.Reset();
		}

		internal static IEnumerable<GameObject> SceneObjects() =>
			roots.ToList().Where(g => !g.prefab && !g.destroyed).SelectMany(g => g.transform.Subtree());

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal static void Send(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Log(e.InnerException); }
		}

		static void Log(Exception e) => Console.Error.WriteLine("Exception: " + e);

		internal static void Wake(Component c)
		{
			c.OnEngineEnable();
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour m) Send(m, "Awake", null);
			}
			if (c is MonoBehaviour mb && mb.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(mb, "OnEnable", null);
		}

		static void WakeTree(GameObject root)
		{
			foreach (GameObject g in root.transform.Subtree())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList()) Wake(c);
		}

		internal static void ActivationChanged(GameObject g, bool active)
		{
			if (!g.inScene || loading) return;
			if (active) { WakeTree(g); return; }
			foreach (GameObject o in g.transform.Subtree())
				foreach (Component c in o.components.ToList())
					if (c is MonoBehaviour m && m.awoken)
					{
						if (m.enabled && o.ActiveBelow(g)) Send(m, "OnDisable", null);
						m.StopAllCoroutines();
					}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.lastFrame = frame;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Log(e); return; }
			object w = c.routine.Current;
			if (w is IEnumerator nested) w = StartCoroutine(c.owner, nested);
			c.waitingFor = w;
			if (w is WaitForSeconds s) c.resumeAt = Time.time + s.seconds;
			if (w is WaitForSecondsRealtime r) c.resumeAt = Time.unscaledTime + r.seconds;
		}

		static bool Ready(Coroutine c)
		{
			switch (c.waitingFor)
			{
				case WaitForSeconds _: return Time.time >= c.resumeAt;
				case WaitForSecondsRealtime _: return Time.unscaledTime >= c.resumeAt;
				case Coroutine inner: return inner.done;
				default: return c.lastFrame < frame;
			}
		}

		public static void Destroy(Object o)
		{
			if (o is null || o.destroyed || toDestroy.Contains(o)) return;
			toDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				bool active = g.activeInHierarchy;
				foreach (GameObject child in g.transform.Subtree().Reverse().ToList())
					foreach (Component c in child.components.ToList()) DestroyComponent(c, active && child.activeInHierarchy);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				roots.Remove(g);
				foreach (GameObject child in g.transform.Subtree()) child.destroyed = true;
			}
			else if (o is Component c && !(c is Transform))
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour m && m.awoken && c.gameObject.inScene)
			{
				if (active && m.enabled) Send(m, "OnDisable", null);
				Send(m, "OnDestroy", null);
				m.StopAllCoroutines();
			}
			c.destroyed = true;
		}

		internal static void UnloadScene()
		{
			foreach (GameObject g in roots.Where(r => !r.keepOnLoad && !r.prefab).ToList()) DestroyNow(g);
		}

		/// <summary>Runs one frame of <paramref name="dt"/> real seconds.</summary>
		public static void Frame(float dt)
		{
			frame++;
			Time.Advance(dt);
			List<MonoBehaviour> live() => SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken && !b.destroyed).ToList();
			foreach (MonoBehaviour b in live())
				if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Send(b, "Start", null); }
			// FixedUpdate runs exactly once per frame here, before Update, whatever dt is. Unity
			// instead runs it on its own fixed timestep, zero or more times a frame. LateUpdate is
			// never sent here, unlike Unity, which sends it after Update.
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour b in live())
					if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, message, null);
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy && Ready(c)) Step(c);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			foreach (GameObject g in SceneObjects().ToList())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList()) c.OnEngineFrame();
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			Input.EndFrame();
			SceneManagement.SceneManager.SwitchIfPending();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// A null original throws NullReferenceException here, while Unity's Instantiate throws
			// ArgumentException for a null object.
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			clone.transform.localPosition = source.transform.position;
			roots.Add(clone);
			if (!loading && clone.activeInHierarchy) WakeTree(clone);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) g.SetActive(false);
			map[src] = g;
			if (src.transform is RectTransform) g.AddComponent<RectTransform>();
			map[src.transform] = g.transform;
			foreach (Component c in src.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform.SetParent(g.transform, false);
			}
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetCustomAttribute<NonSerializedAttribute>() != null || f.IsInitOnly) continue;
					bool own = t.Assembly == typeof(Engine).Assembly;
					if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					// Fields of other reference types on game scripts, such as a custom class
					// marked Serializable, are not copied, so the clone keeps whatever its
					// constructor set. Unity deep-copies such fields.
					if (!own && !Serializable(f.FieldType)) continue;
					f.SetValue(dst, Convert(f.GetValue(src), map));
				}
		}

		static bool Serializable(Type t) =>
			t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| (t.IsArray && Serializable(t.GetElementType()))
			|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]));

		static object Convert(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(Convert(a.GetValue(i), map), i);
					return arr;
				case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var list = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in l) list.Add(Convert(item, map));
					return list;
				default: return value;
			}
		}
	}
}
