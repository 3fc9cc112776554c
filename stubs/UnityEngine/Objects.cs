// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, with cloning, activation, messages and coroutines.
// The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string _name;
		public virtual string name { get => _name; set => _name = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		public static void Destroy(Object o) => Engine.Destroy(o);
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keepOnLoad = true;
		}
		public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original);
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (GameObject g in Engine.SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (g is T t) found.Add(t);
				foreach (Component c in g.components)
					if (c is T tc) found.Add(tc);
			}
			return found.ToArray();
		}
	}

	public enum SendMessageOptions { DontRequireReceiver }

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab, keepOnLoad;
		[NonSerialized] Transform _transform;
		bool _activeSelf = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			_transform = new Transform();
			AttachTransform(_transform);
			if (register) Engine.roots.Add(this);
		}

		internal void AttachTransform(Transform t)
		{
			t.gameObject = this;
			if (components.Count > 0) components[0] = t; else components.Add(t);
			_transform = t;
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !destroyed && !transform.root.gameObject.prefab;
		internal bool ActiveBelow(GameObject top) => this == top || (_activeSelf && transform.parent.gameObject.ActiveBelow(top));

		public void SetActive(bool value)
		{
			if (value == _activeSelf) return;
			bool before = activeInHierarchy;
			_activeSelf = value;
			if (before != activeInHierarchy) Engine.ActivationChanged(this, value);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				var r = new RectTransform();
				r.CopyFrom(transform);
				AttachTransform(r);
				return r;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(req.type) == null) AddComponent(req.type);
			if (inScene && activeInHierarchy && !Engine.loading) Engine.Wake(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			foreach (GameObject g in transform.Subtree())
				if (includeInactive || g.activeInHierarchy || g == this)
					list.AddRange(g.components.Where(c => c is T && !c.destroyed).Cast<T>());
			return list.ToArray();
		}

		public void BroadcastMessage(string method, object arg, SendMessageOptions options)
		{
			foreach (GameObject g in transform.Subtree().ToList())
				foreach (Component c in g.components.ToList())
					if (c is MonoBehaviour m) Engine.Send(m, method, arg);
		}
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;
		[NonSerialized] internal bool awoken;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		internal virtual void OnEngineEnable() { }
		internal virtual void OnEngineFrame() { }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.inScene && gameObject.activeInHierarchy && this is MonoBehaviour m)
					Engine.Send(m, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal object waitingFor;
		internal float resumeAt;
		internal int lastFrame;
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
	public class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float s) { seconds = s; } }

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		/// <summary>
		/// Both overloads start the coroutine and run its first step even when the object is
		/// inactive, unlike Unity, which refuses to start it there and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			Coroutine c = Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args));
			c.methodName = methodName;
			return c;
		}
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == (object)this && c.methodName == methodName)) c.done = true;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == (object)this)) c.done = true;
		}
	}

	public class Transform : Component
	{
		[NonSerialized] Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Quaternion localRotation
		{
			get => Quaternion.Euler(localEulerAngles);
			set => localEulerAngles = value.eulerAngles;
		}
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		public Vector3 position
		{
			// World position is the parent's position plus its lossy scale times localPosition,
			// and rotation is ignored here and in lossyScale. Unity also rotates by the parents'
			// rotation, so children of rotated parents land elsewhere here.
			get => _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 s = _parent.lossyScale, d = value - _parent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		public Transform parent { get => _parent; set => SetParent(value, true); }
		public Transform root => _parent == null ? this : _parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			if (_parent != null) _parent.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			_parent = p;
			if (p != null) p.children.Add(this);
			else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
			if (worldPositionStays) position = world;
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t._parent) if (t == p) return true;
			return false;
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return gameObject;
			foreach (Transform c in children.ToList())
				foreach (GameObject g in c.Subtree()) yield return g;
		}

		internal void CopyFrom(Transform t)
		{
			localPosition = t.localPosition; localScale = t.localScale; localEulerAngles = t.localEulerAngles;
			_parent = t._parent; children = t.children;
			if (_parent != null) _parent.children[_parent.children.IndexOf(t)] = this;
			foreach (Transform c in children) c._parent = this;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// The rect is always centered on the transform, as with Unity's default pivot of (0.5,
		/// 0.5). No pivot or anchors exist here.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public Type type; public RequireComponent(Type t) { type = t; } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
