// Stand-in for Unity's runtime services: Time, Application, Debug, Screen, PlayerPrefs (a plain file), Random (seeded xorshift), Input (fed by the host).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// smoothDeltaTime is plain deltaTime in this stub; Unity's is smoothed over recent frames.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// realtimeSinceStartup advances by the engine's frame step here, not by wall-clock time as
		/// in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad => time - levelLoadTime;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		internal static float levelLoadTime;

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameStep;
			deltaTime = Engine.FrameStep * timeScale;
			time += deltaTime;
			unscaledTime += unscaledDeltaTime;
			realtimeSinceStartup += unscaledDeltaTime;
		}

		internal static void ResetClock() { time = deltaTime = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = levelLoadTime = 0; frameCount = 0; timeScale = 1; }
	}

	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		internal static SystemLanguage language = SystemLanguage.English;
		public static SystemLanguage systemLanguage => language;
		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; } = -1;
		public static int targetFrameRate = -1;

		public static void LoadLevel(string name) => Engine.RequestLoad(name);
		/// <summary>
		/// OpenURL and Quit only write a log line in this stub; Unity opens the link and closes the
		/// player.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit() => Debug.Log("Application.Quit called");

		internal static void SetLoaded(string name, int index) { loadedLevelName = name; loadedLevel = index; Time.levelLoadTime = Time.time; }
		internal static void ResetState() { language = SystemLanguage.English; loadedLevelName = ""; loadedLevel = -1; targetFrameRate = -1; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(Text(message));
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));
		public static void LogError(object message, Object context) => LogError(message);
		static string Text(object m) => m == null ? "Null" : Convert.ToString(m, CultureInfo.InvariantCulture);
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1080 by 1920 in this stub; Unity reports the real display
		/// size.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> store = new Dictionary<string, object>();
		static string file;

		/// <summary>Keeps the preferences in <paramref name="path"/> (the host's), or in memory only when null (the tests').</summary>
		internal static void ResetStore(string path)
		{
			store.Clear();
			file = path;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				string value = Uri.UnescapeDataString(p[2]);
				store[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
			}
		}

		public static void SetInt(string key, int value) { store[key] = value; }
		public static void SetFloat(string key, float value) { store[key] = value; }
		public static void SetString(string key, string value) { store[key] = value ?? ""; }
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => store.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => store.ContainsKey(key);
		public static void DeleteKey(string key) { store.Remove(key); }
		public static void DeleteAll() { store.Clear(); }

		public static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, store.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
				(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		internal static IEnumerable<KeyValuePair<string, object>> All => store.OrderBy(p => p.Key, StringComparer.Ordinal);
	}

	public static class Random
	{
		static uint x, y, z, w;
		static Random() => InitState(0);

		public static void InitState(int seed)
		{
			x = (uint)seed; y = x * 1812433253u + 1; z = y * 1812433253u + 1; w = z * 1812433253u + 1;
		}

		public static int seed { get => (int)x; set => InitState(value); }

		static uint Next()
		{
			uint t = x ^ (x << 11);
			x = y; y = z; z = w;
			return w = w ^ (w >> 19) ^ t ^ (t >> 8);
		}

		public static float value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (max > min) return min + (int)(Next() % (uint)(max - min));
			return max + 1 + (int)(Next() % (uint)(min - max));
		}
		public static float Range(float min, float max) => min + (max - min) * value;
		public static Vector3 insideUnitSphere
		{
			get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1); return v; }
		}
		public static Vector2 insideUnitCircle
		{
			get { Vector2 v; do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1); return v; }
		}
		public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		internal sealed class Frame
		{
			public readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
			public readonly HashSet<string> buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
			public bool mouseDown, mouseHeld, mouseUp;
			public Vector3? mouse;
			public readonly List<Touch> touches = new List<Touch>();
		}

		static readonly List<Frame> queue = new List<Frame>();
		static Frame current = new Frame();
		static Vector3 mousePos;

		internal static void ResetFeed() { queue.Clear(); current = new Frame(); mousePos = Vector3.zero; }

		internal static Frame At(int index) { while (queue.Count <= index) queue.Add(new Frame()); return queue[index]; }
		internal static int Queued => queue.Count;

		internal static void NextFrame()
		{
			if (queue.Count > 0) { current = queue[0]; queue.RemoveAt(0); }
			else current = new Frame();
			if (current.mouse.HasValue) mousePos = current.mouse.Value;
		}

		public static bool GetKeyDown(KeyCode key) => current.down.Contains(key);
		public static bool GetKey(KeyCode key) => current.held.Contains(key);
		public static bool GetKeyUp(KeyCode key) => current.up.Contains(key);
		public static bool GetKeyDown(string name) => TryKey(name, out KeyCode k) && GetKeyDown(k);
		public static bool GetKey(string name) => TryKey(name, out KeyCode k) && GetKey(k);
		public static bool GetKeyUp(string name) => TryKey(name, out KeyCode k) && GetKeyUp(k);
		public static bool GetButtonDown(string name) => current.buttonsDown.Contains(name);
		public static bool GetButtonUp(string name) => current.buttonsUp.Contains(name);
		/// <summary>
		/// GetButton reads the same set as GetButtonDown, so here it is true only on frames that
		/// feed a press, unlike Unity, where it stays true while the button is held.
		/// </summary>
		public static bool GetButton(string name) => current.buttonsDown.Contains(name);
		public static bool GetMouseButtonDown(int button) => button == 0 && current.mouseDown;
		/// <summary>
		/// Only mouse button 0 is fed, so buttons 1 and 2 always read false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && current.mouseHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && current.mouseUp;
		public static Vector3 mousePosition => mousePos;
		public static Touch[] touches => current.touches.ToArray();
		public static int touchCount => current.touches.Count;
		public static Touch GetTouch(int index) => current.touches[index];
		public static bool multiTouchEnabled = true;
		public static bool anyKeyDown => current.down.Count > 0 || current.mouseDown;

		/// <summary>
		/// With a key name it does not know, the string overloads return false in this stub, while
		/// Unity throws an ArgumentException.
		/// </summary>
		internal static bool TryKey(string name, out KeyCode key)
		{
			Dictionary<string, KeyCode> named = new Dictionary<string, KeyCode> { ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["space"] = KeyCode.Space, ["escape"] = KeyCode.Escape };
			return named.TryGetValue(name.ToLowerInvariant(), out key) || Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
		}
	}
}
