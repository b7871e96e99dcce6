// Stand-in for the UnityScript runtime (UnityScript.Lang): its dynamic Array and the parseInt builtin.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();
		public Array() { }
		public int length => items.Count;
		public object this[int index] { get => items[index]; set => items[index] = value; }
		public void Add(object value) => items.Add(value);
		public void RemoveAt(int index) => items.RemoveAt(index);
		public void Clear() => items.Clear();
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class UnityBuiltins
	{
		/// <summary>JavaScript's parseInt: the leading integer of the text, 0 when there is none.</summary>
		public static int parseInt(string value)
		{
			string s = (value ?? "").Trim();
			int end = 0;
			if (end < s.Length && (s[end] == '-' || s[end] == '+')) end++;
			while (end < s.Length && char.IsDigit(s[end])) end++;
			return int.TryParse(s.Substring(0, end), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int r) ? r : 0;
		}
	}
}
