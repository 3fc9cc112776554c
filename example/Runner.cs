// Runs the game on the engine stand-in: options, frames of 1/60 s, and the typed commands
// press, key, drag, wait, show and quit.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Base;
using Game;

namespace Example
{
	public static class Runner
	{
		/// <summary>
		/// Each Frame advances the engine by this fixed step, so Wait turns seconds into frames:
		/// 0.5 s is RoundToInt(30) = 30 frames.
		/// </summary>
		public const float FrameTime = 1f / 60;

		/// <summary>Options: --platform Android|IPhonePlayer|LinuxPlayer, --editor, --prefs FILE, --seed N.</summary>
		public static void Start(params string[] args)
		{
			// Engine and Application state go back to defaults before the options are read, so
			// every Start begins as a non-editor Linux player that has not quit.
			Engine.Reset();
			Application.quitRequested = false;
			Application.isEditor = false;
			Application.platform = RuntimePlatform.LinuxPlayer;
			string prefs = "game.prefs";
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					// Options with a value read it with ++i, which also skips it in the loop; a
					// missing value throws IndexOutOfRangeException, and a bad platform or seed
					// throws from the parse.
					case "--platform": Application.platform = Enum.Parse<RuntimePlatform>(args[++i]); break;
					case "--editor": Application.isEditor = true; break;
					case "--prefs": prefs = args[++i]; break;
					case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			PlayerPrefs.Load(prefs);
			Scenes.Register();
			SceneManager.LoadScene("Splash");
			Frame();
		}

		public static void Frame() => Engine.Frame(FrameTime);

		public static void Wait(float seconds)
		{
			// The count is rounded, so waiting 0.005 s gives 0.3 frames and runs none; the loop
			// also stops once the game requests quitting.
			for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0 && !Application.quitRequested; i--) Frame();
		}

		/// <summary>Runs one command; false once the game should stop.</summary>
		public static bool Command(string line)
		{
			// Empty entries are dropped, so extra spaces are ignored and a blank line keeps the
			// loop going.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			switch (words[0])
			{
				case "quit": return false;
				case "press":
					string name = string.Join(" ", words.Skip(1));
					// Only an active, enabled, interactable button matches, so among same-named
					// buttons such as Restart on several level panels, the one on the shown panel
					// is pressed.
					Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.isActiveAndEnabled && b.IsInteractable());
					if (button == null) Console.WriteLine("no button " + name);
					else button.Press();
					Frame();
					break;
				case "key":
					Input.PressKey(Enum.Parse<KeyCode>(words[1]));
					Frame();
					break;
				case "drag":
					float[] p = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
					// Eleven frames move the mouse in tenths, e.g. 0 0 100 0 gives x = 0, 10, …,
					// 100; the button is held for ten frames and released on the last, at the end
					// point.
					for (int i = 0; i <= 10; i++)
					{
						Input.mousePosition = new Vector3(p[0] + (p[2] - p[0]) * i / 10, p[1] + (p[3] - p[1]) * i / 10);
						Input.SetMouseButton(0, i < 10);
						Frame();
					}
					break;
				case "wait":
					Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "show":
					Console.Write(Screen());
					break;
				default:
					Console.WriteLine("unknown command " + words[0]);
					break;
			}
			return !Application.quitRequested;
		}

		/// <summary>The screen as text: scene, active panels, buttons and labels, music, and in a level the fighters.</summary>
		public static string Screen()
		{
			var s = new StringBuilder();
			s.AppendLine("scene " + SceneManager.GetActiveScene().name);
			s.AppendLine("panels: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<BaseTransitionUI>().Select(t => t.name)));
			// Distinct merges repeated names such as Exit; unlike press, this list checks
			// IsInteractable only.
			s.AppendLine("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.IsInteractable()).Select(b => b.name).Distinct()));
			foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
				s.AppendLine("label " + t.name + ": " + t.text);
			AudioSource music = SoundManager.instance.GetComponent<AudioSource>();
			s.AppendLine("music: " + (music.isPlaying ? music.clip.name + (music.volume == 0 ? " (muted)" : "") : "none"));
			// Fighters are listed only in Level, one line per active target, with x to two places
			// and health to one.
			if (SceneManager.GetActiveScene().name == "Level" && LevelLogic.instance != null)
				foreach (Target t in LevelLogic.instance.targets.Where(t => t.gameObject.activeInHierarchy))
					s.AppendLine(string.Format(CultureInfo.InvariantCulture, "P{0} {1} x={2:F2} health={3:F1}", t.castle.playerNum, t.GetType().Name, t.transform.position.x, t.health));
			return s.ToString();
		}
	}
}
