// Stand-in for the Boo runtime (Boo.Lang, Boo.Lang.Runtime) that UnityScript-converted code calls: string concatenation as Boo does it.
using System;
using System.Globalization;

namespace Boo.Lang
{
	/// <summary>Marks the namespace as present: the game imports it.</summary>
	static class BooNamespace { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		static string Text(object o) => o == null ? "" : Convert.ToString(o, CultureInfo.InvariantCulture);
		public static string op_Addition(string a, string b) => a + b;
		public static string op_Addition(string a, object b) => a + Text(b);
		public static string op_Addition(object a, string b) => Text(a) + b;
	}
}
