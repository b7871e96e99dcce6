// Stand-in for Unity's player loop: object registry, scene loading, lifecycle calls, messages, coroutines, invokes and the frame step. Engine is the stand-in's only non-Unity class: the host registers scene builders, steps frames and feeds input through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 1f / 60f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static List<MonoBehaviour> deferredAwake;
		static string pendingLevel;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }

		/// <summary>Registers the builder that makes the objects of scene <paramref name="name"/>.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			builders[name] = builder;
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
		}

		/// <summary>Makes <paramref name="go"/> a placeholder prefab: kept inactive outside the scene, its copies come out active.</summary>
		public static GameObject Prefab(GameObject go) { go.prefab = true; go.SetActive(false); return go; }

		/// <summary>Forgets every object, scene, coroutine and input: a fresh start, the preferences read from <paramref name="prefsFile"/> (none when null), Random seeded with <paramref name="seed"/>.</summary>
		public static void Reset(string prefsFile = null, int seed = 0)
		{
			objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
			builders.Clear(); sceneOrder.Clear(); deferredAwake = null; pendingLevel = null;
			Time.ResetClock(); Input.ResetFeed(); PlayerPrefs.ResetStore(prefsFile); Random.InitState(seed);
			Physics.ResetContacts(); Application.ResetState();
		}

		/// <summary>Loads a scene at once (the host's first scene), as a LoadLevel would at the end of a frame.</summary>
		public static void LoadNow(string name) { pendingLevel = name; DoPendingLoad(); }

		/// <summary>Runs frames until <paramref name="seconds"/> of unscaled game time have passed.</summary>
		public static void Run(float seconds) { int n = Math.Max(1, (int)Math.Round(seconds / FrameStep)); for (int i = 0; i < n; i++) Step(); }

		/// <summary>Every PlayerPrefs key and value, for the host's prefs command.</summary>
		public static IEnumerable<KeyValuePair<string, object>> Prefs => PlayerPrefs.All;

		/// <summary>An object by name, active or not.</summary>
		public static GameObject FindAny(string name) => objects.FirstOrDefault(g => !g.destroyed && g.name == name);

		// ---------- input feed: each call queues the frames of one gesture ----------

		public static bool InputQueued => Input.Queued > 0;

		/// <summary>A key press: down (and held) for one frame, released the next.</summary>
		public static void Key(string name)
		{
			if (!Input.TryKey(name, out KeyCode key)) { Debug.LogWarning("unknown key " + name); return; }
			int at = Input.Queued;
			Input.At(at).down.Add(key); Input.At(at).held.Add(key);
			Input.At(at + 1).up.Add(key);
		}

		/// <summary>A tap at screen point (x, y), y from the bottom: mouse button 0 and a touch, down one frame and up the next.</summary>
		public static void Tap(float x, float y) => Gesture(new Vector2(x, y), new Vector2(x, y));

		/// <summary>A swipe across the lower middle of the screen in the given direction.</summary>
		public static void Swipe(string direction)
		{
			Vector2 from = new Vector2(Screen.width / 2f, Screen.height * 0.4f);
			Vector2 by = direction == "up" ? new Vector2(0, 400) : direction == "down" ? new Vector2(0, -400) : direction == "left" ? new Vector2(-400, 0) : new Vector2(400, 0);
			Gesture(from, from + by);
		}

		static void Gesture(Vector2 from, Vector2 to)
		{
			int at = Input.Queued;
			Input.Frame down = Input.At(at);
			down.mouseDown = down.mouseHeld = true; down.mouse = from;
			down.touches.Add(new Touch { position = from, phase = TouchPhase.Began, tapCount = 1 });
			if (from != to)
			{
				Input.Frame drag = Input.At(++at);
				drag.mouseHeld = true; drag.mouse = to;
				drag.touches.Add(new Touch { position = to, deltaPosition = to - from, phase = TouchPhase.Moved });
			}
			Input.Frame up = Input.At(at + 1);
			up.mouseUp = true; up.mouse = to;
			up.touches.Add(new Touch { position = to, phase = TouchPhase.Ended, tapCount = 1 });
		}

		public static string SystemLanguage { set => Application.language = (UnityEngine.SystemLanguage)Enum.Parse(typeof(UnityEngine.SystemLanguage), value, true); }

		public static void Step()
		{
			Time.Advance();
			Input.NextFrame();
			RunStarts();
			Physics.Step();
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled && !b.destroyed) CallLifecycle(b, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled && !b.destroyed) CallLifecycle(b, "LateUpdate");
			RunCoroutines(true);
			ProcessDestroys(false);
			DoPendingLoad();
		}

		internal static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed).ToArray();
		internal static void Register(GameObject go) => objects.Add(go);

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject g in objects) if (!g.destroyed && g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy)
					{ Transform t = g.transform.Find(parts[1]); if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
				return null;
			}
			foreach (GameObject g in objects) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		internal static IEnumerable<GameObject> Descendants(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				foreach (GameObject d in Descendants(c.gameObject)) yield return d;
		}

		// ---------- components and lifecycle ----------

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			Serialization.ApplyDefaults(c);
			go.components.Add(c);
			Attach(c);
			if (c is MonoBehaviour mb && go.activeInHierarchy) WakeUp(mb);
			return c;
		}

		static void Attach(Component c)
		{
			if (c is Collider col) colliders.Add(col);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
		}

		static void WakeUp(MonoBehaviour mb)
		{
			if (deferredAwake != null) { if (!deferredAwake.Contains(mb)) deferredAwake.Add(mb); return; }
			if (!mb.awoken) { mb.awoken = true; CallLifecycle(mb, "Awake"); }
			if (mb.enabledFlag && !mb.onEnableCalled && mb.gameObject.activeInHierarchy && !mb.destroyed) { mb.onEnableCalled = true; CallLifecycle(mb, "OnEnable"); }
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.onEnableCalled) { mb.onEnableCalled = false; CallLifecycle(mb, "OnDisable"); }
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledFlag == value) return;
			b.enabledFlag = value;
			if (b is MonoBehaviour mb && mb.gameObject != null && mb.gameObject.activeInHierarchy && mb.awoken)
			{ if (value) WakeUp(mb); else Sleep(mb); }
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfFlag == value) return;
			bool was = go.activeInHierarchy;
			go.activeSelfFlag = value;
			ActivationChanged(go, was);
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			foreach (GameObject g in Descendants(go).ToArray())
			{
				if (g != go && !g.activeSelfFlag) continue;
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (now && g.activeInHierarchy) WakeUp(mb);
					else if (!now)
					{
						Sleep(mb);
						StopCoroutines(mb, c => true);
					}
				}
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				MonoBehaviour[] todo = behaviours.Where(b => !b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed).ToArray();
				if (todo.Length == 0) return;
				foreach (MonoBehaviour b in todo)
				{
					if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
					b.started = true;
					CallLifecycle(b, "Start");
				}
			}
		}

		// ---------- reflection ----------

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type t, string name)
		{
			if (methodCache.TryGetValue((t, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return methodCache[(t, name)] = list.ToArray();
		}

		static bool TryArg(ParameterInfo p, object arg, out object converted)
		{
			converted = arg;
			Type pt = p.ParameterType;
			if (arg == null) { converted = pt.IsValueType ? Activator.CreateInstance(pt) : null; return true; }
			if (pt.IsInstanceOfType(arg)) return true;
			if (arg is IConvertible && (pt.IsPrimitive || pt == typeof(string)))
			{
				try { converted = Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture); return true; } catch { }
			}
			return false;
		}

		/// <summary>Calls a method by name the way SendMessage would; returns what it returned, or a marker when none was found.</summary>
		internal static readonly object NoReceiver = new object();

		internal static object InvokeByName(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo[] ms = Methods(c.GetType(), name);
			if (ms.Length == 0) return NoReceiver;
			MethodInfo chosen = null; object[] args = null;
			if (hasArg)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && TryArg(ps[0], arg, out object conv)) { chosen = m; args = new[] { conv }; break; }
				}
			if (chosen == null) chosen = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (chosen == null)
			{
				MethodInfo m = ms[0];
				if (TryArg(m.GetParameters()[0], hasArg ? arg : null, out object conv)) { chosen = m; args = new[] { conv }; }
				else { Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": wrong parameter type"); return null; }
			}
			try { return chosen.Invoke(c, args ?? Array.Empty<object>()); }
			catch (TargetInvocationException e) { ReportException(e.InnerException ?? e, c, name); return null; }
		}

		static void CallLifecycle(MonoBehaviour b, string name)
		{
			MethodInfo[] ms = Methods(b.GetType(), name);
			MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return;
			object r;
			try { r = m.Invoke(b, null); }
			catch (TargetInvocationException e) { ReportException(e.InnerException ?? e, b, name); return; }
			// Any lifecycle method that returns an IEnumerator becomes a coroutine here, Update
			// included; Unity accepts that for Start but not for Update.
			if (r is IEnumerator e2) StartCoroutine(b, e2, null);
		}

		static void ReportException(Exception e, Component c, string where)
		{
			string trace = string.Join(" | ", (e.StackTrace ?? "").Split('\n').Take(3).Select(s => s.Trim()));
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + c.GetType().Name + "." + where + " on " + c.gameObject?.name + ") " + trace);
		}

		// ---------- messages ----------

		static bool Deliver(GameObject go, string name, object arg, bool hasArg)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				object r = InvokeByName(c, name, arg, hasArg);
				if (r == NoReceiver) continue;
				any = true;
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
			}
			return any;
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!Deliver(go, name, arg, hasArg) && options == SendMessageOptions.RequireReceiver && go.activeInHierarchy)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in Descendants(go).ToArray()) any |= Deliver(g, name, arg, hasArg);
			if (!any && options == SendMessageOptions.RequireReceiver && go.activeInHierarchy)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		internal static void Upwards(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = go.transform; t != null; t = t.parent) any |= Deliver(t.gameObject, name, arg, hasArg);
			if (!any && options == SendMessageOptions.RequireReceiver && go.activeInHierarchy)
				Debug.LogError("SendMessageUpwards " + name + " has no receiver!");
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.gameObject == null || !owner.gameObject.activeInHierarchy || owner.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { co.done = true; coroutines.Remove(co); ReportException(e, co.owner, co.methodName ?? "coroutine"); return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
					continue;
				}
				object y = top.Current;
				co.readyFrame = Time.frameCount + 1; co.readyTime = 0; co.endOfFrame = false; co.waitingFor = null;
				switch (y)
				{
					case WaitForSeconds w: co.readyTime = Time.time + w.seconds; break;
					case WaitForEndOfFrame _: co.endOfFrame = true; co.readyFrame = Time.frameCount; break;
					case Coroutine c: co.waitingFor = c; co.readyFrame = 0; break;
					case IEnumerator nested: co.stack.Push(nested); continue;
				}
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.endOfFrame != endOfFrame) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (co.waitingFor != null) { if (!co.waitingFor.done) continue; }
				else if (Time.frameCount < co.readyFrame || Time.time < co.readyTime) continue;
				Resume(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && which(co)) { co.done = true; coroutines.Remove(co); }
		}

		// ---------- invokes ----------

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });

		internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.time || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				object r = InvokeByName(i.owner, i.method, null, false);
				if (r is IEnumerator e && i.owner.gameObject.activeInHierarchy) StartCoroutine(i.owner, e, null);
			}
		}

		// ---------- destroy and scenes ----------

		internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));

		static void ProcessDestroys(bool all)
		{
			foreach (var p in pendingDestroy.ToArray())
				if (all || Time.time >= p.time) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in Descendants(go).Reverse().ToArray()) DestroyOne(g);
				go.transform.parentRef?.children.Remove(go.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) { if (mb.gameObject.activeInHierarchy) Sleep(mb); if (mb.awoken) CallLifecycle(mb, "OnDestroy"); StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Detach(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyOne(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb)
				{
					if (g.activeInHierarchy) Sleep(mb);
					if (mb.awoken) CallLifecycle(mb, "OnDestroy");
					StopCoroutines(mb, x => true);
					CancelInvoke(mb, null);
				}
			g.destroyed = true;
			foreach (Component c in g.components) { c.destroyed = true; Detach(c); }
			objects.Remove(g);
		}

		static void Detach(Component c)
		{
			if (c is Collider col) colliders.Remove(col);
			if (c is MonoBehaviour mb) behaviours.Remove(mb);
		}

		internal static void RequestLoad(string name) => pendingLevel = name;

		static void DoPendingLoad()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			ProcessDestroys(true);
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.dontDestroy) DestroyNow(g);
			deferredAwake = new List<MonoBehaviour>();
			if (builders.TryGetValue(name, out Action build)) build();
			else Debug.Log("Scene '" + name + "' has no builder: loaded empty");
			List<MonoBehaviour> wake = deferredAwake;
			deferredAwake = null;
			Application.SetLoaded(name, sceneOrder.IndexOf(name));
			// Every Awake of the new scene runs before any OnEnable, whereas Unity calls each
			// script's OnEnable right after its own Awake.
			foreach (MonoBehaviour mb in wake) if (!mb.destroyed && mb.gameObject.activeInHierarchy && !mb.awoken) { mb.awoken = true; CallLifecycle(mb, "Awake"); }
			foreach (MonoBehaviour mb in wake) if (!mb.destroyed && mb.gameObject.activeInHierarchy) WakeUp(mb);
			int level = Application.loadedLevel;
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
				MethodInfo[] ms = Methods(mb.GetType(), "OnLevelWasLoaded");
				if (ms.Length > 0) InvokeByName(mb, "OnLevelWasLoaded", level, true);
			}
			RunStarts();
		}

		// ---------- instantiate ----------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is GameObject go) return CloneTree(go, position, rotation);
			if (original is Component c)
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				GameObject copy = CloneTree(c.gameObject, position, rotation, map);
				return map[c];
			}
			return Serialization.CloneAsset(original);
		}

		static GameObject CloneTree(GameObject src, Vector3? position, Quaternion? rotation) =>
			CloneTree(src, position, rotation, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));

		static GameObject CloneTree(GameObject src, Vector3? position, Quaternion? rotation, Dictionary<Object, Object> map)
		{
			List<MonoBehaviour> previous = deferredAwake;
			deferredAwake = new List<MonoBehaviour>();
			GameObject root = CopyObject(src, null, map);
			root.name = src.name + "(Clone)";
			if (src.prefab) root.activeSelfFlag = true;
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform)) Serialization.CopyFields(from, (Component)pair.Value, map);
				else if (pair.Key is Transform ft) Serialization.CopyTransform(ft, (Transform)pair.Value);
			root.transform.position = position ?? src.transform.position;
			root.transform.rotation = rotation ?? src.transform.rotation;
			List<MonoBehaviour> wake = deferredAwake;
			deferredAwake = previous;
			foreach (MonoBehaviour mb in wake) if (!mb.destroyed && mb.gameObject.activeInHierarchy) WakeUp(mb);
			return root;
		}

		static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go; map[src.transform] = go.transform;
			if (parent != null) { go.transform.parentRef = parent; parent.children.Add(go.transform); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children.ToArray()) if (!child.destroyed) CopyObject(child.gameObject, go.transform, map);
			foreach (Component c in go.components) if (!(c is Transform)) Attach(c);
			foreach (Component c in go.components) if (c is MonoBehaviour mb) WakeUp(mb);
			return go;
		}
	}
}
