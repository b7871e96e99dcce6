// The host's helpers for building scenes in code: objects, UI elements, placeholder art and prefabs.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Build
	{
		/// <summary>A new object under <paramref name="parent"/> (a root when null), at a local position.</summary>
		public static GameObject Obj(string name, Transform parent = null, Vector3? at = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = at ?? Vector3.zero;
			return go;
		}

		/// <summary>A UI element (RectTransform) under <paramref name="parent"/>.</summary>
		public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		/// <summary>The scene's "Main Camera" (tagged MainCamera) at <paramref name="at"/>, under <paramref name="parent"/> when given.</summary>
		public static GameObject MainCamera(Vector3 at, Transform parent = null)
		{
			GameObject cam = Obj("Main Camera", parent, at);
			cam.tag = "MainCamera";
			Add<Camera>(cam);
			return cam;
		}

		/// <summary>The scene's "Canvas" root with its scaler.</summary>
		public static Transform Canvas()
		{
			GameObject canvas = Ui("Canvas", null);
			Add<Canvas>(canvas);
			Add<CanvasScaler>(canvas);
			return canvas.transform;
		}

		public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
		{
			T c = go.AddComponent<T>();
			init?.Invoke(c);
			return c;
		}

		/// <summary>An AudioSource for sound effects, with the game's soundEffects beside it to turn it off with the sounds option.</summary>
		public static AudioSource SoundEffects(GameObject go, Action<AudioSource> init = null)
		{
			AudioSource source = Add<AudioSource>(go, init);
			Add<soundEffects>(go);
			return source;
		}

		public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0) =>
			Add<Text>(Ui(name, parent, x, y), t => t.text = text);

		public static Image Picture(string name, Transform parent, float x = 0, float y = 0) => Add<Image>(Ui(name, parent, x, y));

		public static RectTransform Rect(GameObject go) => (RectTransform)go.transform;

		/// <summary>Blank placeholder art: a silent clip of the given length.</summary>
		public static AudioClip Clip(string name, float length = 1f) => new AudioClip { name = name, length = length };
		public static Sprite Sprite(string name) => new Sprite { name = name };
		public static Material Material(string name) => new Material { name = name };

		/// <summary>An object kept inactive outside the scene whose copies come out active.</summary>
		public static GameObject Prefab(GameObject go) => Engine.Prefab(go);

		public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false) =>
			Add<BoxCollider>(go, c => { c.size = size; c.isTrigger = trigger; });

		/// <summary>A full-screen fader Image under <paramref name="canvas"/>.</summary>
		public static faderManager Fader(string name, Transform canvas, bool autoFadeIn, Action<faderManager> init = null)
		{
			Image image = Picture(name, canvas);
			image.color = new Color(0, 0, 0, 0);
			return Add<faderManager>(image.gameObject, f => { f.autoFadeIn = autoFadeIn; init?.Invoke(f); });
		}
	}
}
