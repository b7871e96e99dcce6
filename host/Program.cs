// The start: plays the game in the console. Options: --prefs FILE (default playerprefs.txt), --lang LANGUAGE (default English).
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string prefs = "playerprefs.txt", language = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--prefs") prefs = args[i + 1];
				else if (args[i] == "--lang") language = args[i + 1];
			}
			Session session = new Session(prefs, language, Environment.TickCount);
			Console.WriteLine(Session.Help);
			session.Execute("frames 2");
			session.Execute("scene");
			string line;
			while ((line = Console.ReadLine()) != null)
				if (!session.Execute(line)) break;
			return 0;
		}
	}
}
