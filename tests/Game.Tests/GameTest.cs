// What every test starts from: a fresh session at "boot" with empty preferences, the log captured.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public abstract class GameTest : IDisposable
	{
		readonly StringWriter log = new StringWriter();
		readonly TextWriter console = Console.Out;
		protected Session Session { get; private set; }

		protected GameTest() { Console.SetOut(log); }

		/// <summary>Starts the game at "boot"; <paramref name="prefs"/> are set first, as a saved player would have them.</summary>
		protected void Start(string language = null, params (string key, int value)[] prefs)
		{
			Session = new Session(null, language);
			foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		}

		/// <summary>Boots, then loads "game" with <paramref name="seed"/> the way the menu's Continue does.</summary>
		protected void Level(int seed, params (string, int)[] prefs)
		{
			Start(null, prefs);
			Do("frames 2");
			PlayerPrefs.SetInt("lastSeed", seed);
			Find("seedManager").SendMessage("setSavedSeed");
			Application.LoadLevel("game");
			Do("wait 1");
		}

		protected void Do(params string[] commands) { foreach (string c in commands) Session.Execute(c); }
		protected string Log => log.ToString();
		protected static GameObject Find(string name) => GameObject.Find(name);

		public void Dispose() { Console.SetOut(console); }
	}
}
