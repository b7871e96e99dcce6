// Stand-in for Unity's serializer: the defaults a component gets when it is added, and the field copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Serialization
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type k = type; k != null && !IsEngineBase(k); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Fields)) yield return f;
		}

		/// <summary>
		/// Only public fields count as serialized here, so private fields marked [SerializeField]
		/// are neither given defaults nor copied on Instantiate, unlike Unity, which serializes
		/// them.
		/// </summary>
		static bool IsSerializedField(FieldInfo f) =>
			!f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 && f.IsPublic && IsSerializableType(f.FieldType, 0);

		static bool IsSerializableClass(Type t) =>
			!t.IsAbstract && !t.IsInterface && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
			&& t.Namespace?.StartsWith("System") != true && (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null);

		static bool IsSerializableType(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			if (depth == 0 && t.IsArray && t.GetArrayRank() == 1) return IsSerializableType(t.GetElementType(), 1);
			if (depth == 0 && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], 1);
			return IsSerializableClass(t);
		}

		/// <summary>Empty arrays and lists, "" strings and made [Serializable] members, as the Inspector leaves them.</summary>
		internal static void ApplyDefaults(object target) => ApplyDefaults(target, 0);

		static void ApplyDefaults(object target, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in AllFields(target.GetType()))
			{
				if (!IsSerializedField(f) || f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (IsSerializableClass(t) && !t.IsValueType)
				{
					object made = Activator.CreateInstance(t);
					ApplyDefaults(made, depth + 1);
					f.SetValue(target, made);
				}
			}
		}

		/// <summary>Copies what Unity would serialize from one component to its clone, pointing references inside the copied tree at the copies.</summary>
		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
			bool builtIn = from.GetType().Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in AllFields(from.GetType()))
			{
				if (f.IsInitOnly || f.IsLiteral || (!builtIn && !IsSerializedField(f))) continue;
				f.SetValue(to, Copy(f.GetValue(from), map, builtIn));
			}
		}

		static object Copy(object value, Dictionary<Object, Object> map, bool shallow)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _: return value;
				case Array a when !shallow || a.GetType().GetElementType() is Type et && typeof(Object).IsAssignableFrom(et):
					Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, shallow), i);
					return copy;
				case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList l = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) l.Add(Copy(item, map, shallow));
					return l;
				case IDictionary dict:
					IDictionary d = (IDictionary)Activator.CreateInstance(value.GetType());
					foreach (DictionaryEntry e in dict) d[e.Key] = e.Value;
					return d;
			}
			Type t = value.GetType();
			if (!shallow && !t.IsValueType && IsSerializableClass(t))
			{
				object made = Activator.CreateInstance(t);
				foreach (FieldInfo f in AllFields(t)) if (IsSerializedField(f)) f.SetValue(made, Copy(f.GetValue(value), map, false));
				return made;
			}
			return value;
		}

		internal static void CopyTransform(Transform from, Transform to)
		{
			to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
			if (from is RectTransform rf && to is RectTransform rt) rt.sizeDelta = rf.sizeDelta;
		}

		/// <summary>A copy of an asset (material, clip, mesh): its fields copied.</summary>
		internal static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			for (Type k = original.GetType(); k != null && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Fields)) if (!f.IsInitOnly && !f.IsLiteral && f.Name != "destroyed") f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
