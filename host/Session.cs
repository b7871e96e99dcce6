// The host's session: starts the game at the "boot" scene and carries out typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The constructor resets the shared Engine, so creating a new Session discards the previous
	/// game state.
	/// </summary>
	public sealed class Session
	{
		/// <summary>
		/// This text is printed for "help" and after an unknown command.
		/// </summary>
		public const string Help = "commands: wait SECONDS | frames N | press OBJECT METHOD [ARG] | key KEYCODE | tap X Y | swipe up|down|left|right | prefs [KEY] | show OBJECT | scene | help | quit";

		/// <summary>A fresh engine with every scene registered, the preferences in <paramref name="prefsFile"/> (memory only when null), Random seeded with <paramref name="seed"/>, then "boot" loaded.</summary>
		public Session(string prefsFile = null, string language = null, int seed = 0)
		{
			// The order is reset, then device reset, then optional language, then scene
			// registration, and "boot" is loaded only after every builder is registered.
			Engine.Reset(prefsFile, seed);
			PermissionsManager.ResetDevice();
			if (language != null) Engine.SystemLanguage = language;
			Scenes.RegisterAll();
			Engine.LoadNow("boot");
		}

		/// <summary>
		/// Invariant culture parses "0.5" the same way on any machine locale.
		/// </summary>
		static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		/// <summary>Carries out one command line; returns false on quit.</summary>
		public bool Execute(string line)
		{
			// A null separator splits on whitespace and empty entries are dropped, so "  tap  10
			// 20 " gives tap, 10, 20.
			string[] p = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # do nothing and do not quit.
			if (p.Length == 0 || p[0].StartsWith("#")) return true;
			switch (p[0])
			{
				case "wait": Engine.Run(Number(p[1])); break;
				// N steps exactly N frames; zero or a negative N steps none.
				case "frames": for (int i = int.Parse(p[1]); i > 0; i--) Engine.Step(); break;
				// The words after the method are rejoined with single spaces, so "press a b hi
				// there" passes "hi there".
				case "press": Press(p[1], p[2], p.Length > 3 ? string.Join(" ", p.Skip(3)) : null); break;
				case "key": Engine.Key(p[1]); RunInput(); break;
				case "tap": Engine.Tap(Number(p[1]), Number(p[2])); RunInput(); break;
				case "swipe": Engine.Swipe(p[1]); RunInput(); break;
				case "prefs": Prefs(p.Length > 1 ? p[1] : null); break;
				case "show": Show(p[1]); break;
				case "scene": Console.WriteLine("scene: " + Application.loadedLevelName); break;
				case "help": Console.WriteLine(Help); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + p[0] + "\n" + Help); break;
			}
			// Preferences are saved after every command except quit, which returns before this
			// line.
			PlayerPrefs.Save();
			return true;
		}

		static void RunInput() { while (Engine.InputQueued) Engine.Step(); }

		/// <summary>Calls METHOD on the active object, as the scene's button would.</summary>
		static void Press(string objectName, string method, string arg)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) { Console.WriteLine("no active object " + objectName); return; }
			// The argument is tried as an int, then as a float, then kept as a string: "3" sends
			// 3, "3.5" sends 3.5 and "abc" sends "abc".
			if (arg == null) go.SendMessage(method);
			else if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) go.SendMessage(method, i);
			else if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) go.SendMessage(method, f);
			else go.SendMessage(method, arg);
		}

		static void Prefs(string key)
		{
			// A null key lists every preference.
			foreach (var pair in Engine.Prefs.Where(k => key == null || k.Key == key))
				Console.WriteLine(pair.Key + " = " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
		}

		static void Show(string objectName)
		{
			// GameObject.Find only sees active objects, so Engine.FindAny is tried when it returns
			// null.
			GameObject go = GameObject.Find(objectName) ?? Engine.FindAny(objectName);
			if (go == null) { Console.WriteLine("no object " + objectName); return; }
			Text text = go.GetComponent<Text>();
			TextMesh mesh = go.GetComponent<TextMesh>();
			// A Text component takes precedence over a TextMesh when the object has both.
			Console.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position
				+ (text != null ? ", text \"" + text.text + "\"" : mesh != null ? ", text \"" + mesh.text + "\"" : ""));
		}
	}
}
