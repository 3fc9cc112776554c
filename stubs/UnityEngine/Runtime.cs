// Stand-in for the Unity engine's runtime services: Time, Input, PlayerPrefs (kept in a plain
// file), Application, Screen, Camera, Physics/Physics2D overlap tests against collider bounds,
// renderers, audio, Animator, ParticleSystem and Gizmos. Art is a blank placeholder: a Sprite is a
// name and a size, an AudioClip a name and a length.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			// deltaTime is never capped, unlike Unity, which limits it by Time.maximumDeltaTime,
			// so a long dt moves game time by the whole dt times timeScale.
			deltaTime = dt * timeScale;
			unscaledTime += dt;
			time += deltaTime;
		}
		internal static void Reset() { timeScale = 1; time = unscaledTime = deltaTime = unscaledDeltaTime = 0; }
	}

	public enum KeyCode { None, Space, Escape, Alpha1, Alpha2, Alpha3, Alpha4 }
	public enum TouchPhase { Began, Moved, Ended }
	public struct Touch { public int fingerId; public Vector2 position; public TouchPhase phase; }

	/// <summary>Input for one frame, set by the host before it runs the frame.</summary>
	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		public static Vector2 mouseScrollDelta;

		/// <summary>
		/// Both queries read the same set, which EndFrame empties, so a key counts as held only in
		/// the frame it was pressed. In Unity, GetKey stays true while the key is held, and
		/// GetKeyDown is true only in the first frame.
		/// </summary>
		public static bool GetKey(KeyCode k) => down.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetMouseButton(int b) => mouseHeld[b];
		public static bool GetMouseButtonDown(int b) => mouseDown[b];
		public static bool GetMouseButtonUp(int b) => mouseUp[b];
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int i) => touches[i];

		/// <summary>The key is down for this frame.</summary>
		public static void PressKey(KeyCode k) => down.Add(k);
		public static void SetMouseButton(int b, bool pressed)
		{
			if (pressed && !mouseHeld[b]) mouseDown[b] = true;
			if (!pressed && mouseHeld[b]) mouseUp[b] = true;
			mouseHeld[b] = pressed;
		}
		public static void SetTouches(params Touch[] t) { touches = t.ToList(); }

		internal static void EndFrame()
		{
			down.Clear();
			mouseDown = new bool[3]; mouseUp = new bool[3];
			touches.Clear();
			mouseScrollDelta = Vector2.zero;
		}
		internal static void Clear() { EndFrame(); mouseHeld = new bool[3]; }
	}

	/// <summary>Saved values; Save writes them to the file named by Load, a line each.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		public static void Load(string file)
		{
			path = file;
			values.Clear();
			if (file == null || !File.Exists(file)) return;
			foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
				values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
		}
		public static void Save()
		{
			if (path == null) return;
			File.WriteAllLines(path, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : "f") + "\t"
				+ Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
		public static void SetInt(string key, int v) => values[key] = v;
		public static void SetFloat(string key, float v) => values[key] = v;
		public static int GetInt(string key, int d = 0) => values.TryGetValue(key, out object v) && v is int i ? i : d;
		public static float GetFloat(string key, float d = 0) => values.TryGetValue(key, out object v) && v is float f ? f : d;
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get; set; }
		/// <summary>Set by Quit; the host stops running frames. Saved values are written on quitting.</summary>
		public static bool quitRequested;
		/// <summary>
		/// Unity ignores Quit in the editor. Here it quits whatever isEditor says.
		/// </summary>
		public static void Quit() { quitRequested = true; PlayerPrefs.Save(); Console.WriteLine("quit"); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled);
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;
		/// <summary>
		/// The point takes the camera's z, and p.z, the camera's rotation and the orthographic flag
		/// are all ignored. Unity puts the point p.z units in front of the camera and projects in
		/// perspective when the camera is not orthographic.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect, c.y + (p.y / pixelHeight * 2 - 1) * orthographicSize, c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;
		protected abstract Vector2 LocalSize { get; }
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + (Vector3)new Vector2(offset.x * s.x, offset.y * s.y), new Vector3(LocalSize.x * Mathf.Abs(s.x), LocalSize.y * Mathf.Abs(s.y), 0));
			}
		}
	}
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; protected override Vector2 LocalSize => size; }
	/// <summary>
	/// Each axis of a circle's box is scaled on its own, while Unity scales the radius by the
	/// larger of the two axis scales.
	/// </summary>
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; protected override Vector2 LocalSize => new Vector2(radius * 2, radius * 2); }
	public class CapsuleCollider2D : Collider2D { public Vector2 size = new Vector2(0.5f, 1); protected override Vector2 LocalSize => size; }
	public class Rigidbody2D : Component { public bool isKinematic; }

	public abstract class Collider : Behaviour
	{
		public Vector3 center;
		protected abstract Vector3 LocalSize { get; }
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(center, s), Vector3.Scale(LocalSize, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
			}
		}
	}
	public class BoxCollider : Collider { public Vector3 size = Vector3.one; protected override Vector3 LocalSize => size; }
	public class SphereCollider : Collider { public float radius = 0.5f; protected override Vector3 LocalSize => Vector3.one * radius * 2; }
	public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2; protected override Vector3 LocalSize => new Vector3(radius * 2, height, radius * 2); }
	public class Rigidbody : Component { public bool isKinematic; }

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		static IEnumerable<Collider2D> Colliders(int layerMask) =>
			Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
		{
			Vector2 end = origin + direction.normalized * (float.IsInfinity(distance) ? 1000 : distance);
			Vector2 min = new Vector2(Math.Min(origin.x, end.x) - size.x / 2, Math.Min(origin.y, end.y) - size.y / 2);
			Vector2 max = new Vector2(Math.Max(origin.x, end.x) + size.x / 2, Math.Max(origin.y, end.y) + size.y / 2);
			var box = new Bounds((Vector3)((min + max) / 2), (Vector3)(max - min));
			// The angle is ignored, and the hit is the first collider in scene order whose bounds
			// touch the swept box. Unity rotates the box by the angle and reports the nearest hit
			// along the direction. An infinite distance sweeps 1000 units here.
			return new RaycastHit2D { collider = Colliders(layerMask).FirstOrDefault(c => Flat(c.bounds).Intersects(box)) };
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) =>
			BoxCast(origin, Vector2.zero, 0, direction, direction == Vector2.zero ? 0 : distance, layerMask);

		static Bounds Flat(Bounds b) => new Bounds(new Vector3(b.center.x, b.center.y, 0), new Vector3(b.size.x, b.size.y, 0));
	}

	public static class Physics
	{
		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = -5)
		{
			var box = new Bounds(center, halfExtents * 2);
			// The orientation is ignored, unlike Unity, which rotates the box by it.
			return Object.FindObjectsOfType<Collider>().Any(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.Intersects(box));
		}
	}

	public class Sprite : Object
	{
		public Vector2 size;
		public Sprite(string name, float width = 1, float height = 1) { this.name = name; size = new Vector2(width, height); }
		public Bounds bounds => new Bounds(Vector3.zero, size);
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(string name = "Material") { this.name = name; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string n) => colors.TryGetValue(n, out Color c) ? c : Color.white;
		public void SetColor(string n, Color c) => colors[n] = c;
		internal Material Copy() => new Material(name) { colors = new Dictionary<string, Color>(colors) };
	}

	public abstract class Renderer : Behaviour
	{
		public int sortingOrder;
		public abstract Bounds bounds { get; }
		protected Vector3 AbsScale { get { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds => new Bounds(transform.position, sprite == null ? Vector3.zero : Vector3.Scale(sprite.size, AbsScale));
	}

	public class MeshRenderer : Renderer
	{
		/// <summary>The mesh's size before scaling; the mesh itself is a placeholder.</summary>
		public Vector3 size = Vector3.one;
		public Material sharedMaterial = new Material();
		[NonSerialized] Material instance;
		public Material material { get => instance ?? (instance = sharedMaterial.Copy()); set => instance = value; }
		public override Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, AbsScale));
	}

	public class TextMesh : Component
	{
		public string text = "";
		public int fontSize;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public static class AudioListener { public static float volume = 1; }

	/// <summary>Plays a clip for its length in real time; PlayOneShot only counts the shot.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool mute;
		public float time;
		public bool isPlaying { get; private set; }
		[NonSerialized] public int oneShots;
		public void Play() { if (clip == null) return; isPlaying = true; time = 0; }
		public void Stop() { isPlaying = false; time = 0; }
		public void PlayOneShot(AudioClip c) { if (c != null) oneShots++; }
		internal override void OnEngineFrame()
		{
			if (!isPlaying || !enabled) return;
			time += Time.unscaledDeltaTime;
			if (time < clip.length) return;
			if (loop) time %= clip.length; else Stop();
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController(string name) { this.name = name; }
	}

	/// <summary>Keeps its controller and parameters; there is no animation to play.</summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();
		[NonSerialized] HashSet<string> triggers = new HashSet<string>();
		public void SetInteger(string n, int v) => ints[n] = v;
		public int GetInteger(string n) => ints.TryGetValue(n, out int v) ? v : 0;
		public void SetTrigger(string n) => triggers.Add(n);
		public void Rebind() => triggers.Clear();
	}

	/// <summary>Alive for its duration of game time after Play; plays on awake, each time it is enabled.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1;
		[NonSerialized] float startTime;
		public bool isPlaying { get; private set; }
		IEnumerable<ParticleSystem> Systems(bool children) => children ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		public void Play(bool withChildren = true) { foreach (var s in Systems(withChildren)) { s.isPlaying = true; s.startTime = Time.time; } }
		public void Stop(bool withChildren = true) { foreach (var s in Systems(withChildren)) s.isPlaying = false; }
		public void Clear(bool withChildren = true) { foreach (var s in Systems(withChildren)) s.startTime = -s.duration; }
		/// <summary>
		/// After Stop, IsAlive turns false at once. In Unity it stays true while particles already
		/// emitted are still living.
		/// </summary>
		public bool IsAlive(bool withChildren = true) => Systems(withChildren).Any(s => s.isPlaying && Time.time - s.startTime < s.duration);
		internal override void OnEngineEnable() => Play(false);
	}

	/// <summary>Records what is drawn; DrawSelected plays the editor's part of calling OnDrawGizmosSelected.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static List<(Color color, Vector3 center, Vector3 size)> drawn = new List<(Color, Vector3, Vector3)>();
		public static void DrawWireCube(Vector3 center, Vector3 size) => drawn.Add((color, center, size));
		public static void DrawSelected(GameObject g)
		{
			foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>()) Engine.Send(m, "OnDrawGizmosSelected", null);
		}
	}
}
