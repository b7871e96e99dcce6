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

		protected void Do(params string[] commands) { foreach (string c in commands) Session.Execute(c); }
		protected string Log => log.ToString();
		protected static GameObject Find(string name) => GameObject.Find(name);

		public void Dispose() { Console.SetOut(console); }
	}
}
