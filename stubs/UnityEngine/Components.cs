// Stand-in for Unity's rendering, audio, animation, light and camera types: they keep the values set on them; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { public int width, height; public FilterMode filterMode; public TextureWrapMode wrapMode; }
	public class Texture2D : Texture { public Texture2D() { } public Texture2D(int w, int h) { width = w; height = h; } }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public class Sprite : Object { public Texture2D texture; public Rect rect; }
	public class Mesh : Object { public Vector3[] vertices = new Vector3[0]; public int[] triangles = new int[0]; public Color[] colors = new Color[0]; public Vector2[] uv = new Vector2[0]; }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; properties = new Dictionary<string, object>(source.properties); name = source.name; }
		public void SetColor(string property, Color c) { if (property == "_Color") color = c; else properties[property] = c; }
		public Color GetColor(string property) => property == "_Color" ? color : properties.TryGetValue(property, out object v) ? (Color)v : Color.clear;
		public void SetFloat(string property, float v) => properties[property] = v;
		public float GetFloat(string property) => properties.TryGetValue(property, out object v) ? (float)v : 0f;
		public void SetTexture(string property, Texture t) { if (property == "_MainTex") mainTexture = t; else properties[property] = t; }
		public void SetTextureOffset(string property, Vector2 offset) { if (property == "_MainTex") mainTextureOffset = offset; else properties[property + "_ST"] = offset; }
		public Vector2 GetTextureOffset(string property) => property == "_MainTex" ? mainTextureOffset : properties.TryGetValue(property + "_ST", out object v) ? (Vector2)v : Vector2.zero;
		public bool HasProperty(string property) => property == "_Color" || property == "_MainTex" || properties.ContainsKey(property);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material instance;
		/// <summary>
		/// Only one material slot is kept: the getter gives a one-element array and the setter
		/// keeps the first entry, where Unity keeps every slot.
		/// </summary>
		public Material[] sharedMaterials { get => new[] { sharedMaterial }; set => sharedMaterial = value.Length > 0 ? value[0] : null; }
		public Material material
		{
			get { if (instance == null && sharedMaterial != null) instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; return instance ?? sharedMaterial; }
			set { sharedMaterial = value; instance = null; }
		}
		public Material[] materials { get => new[] { material }; set => material = value.Length > 0 ? value[0] : null; }
		/// <summary>
		/// True whenever the renderer is enabled on an active object, where Unity reports whether
		/// any camera renders it.
		/// </summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool receiveShadows = true;
		/// <summary>
		/// A box at the transform's position, sized by its world scale, not the world bounds of the
		/// drawn mesh that Unity gives.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; public bool flipX, flipY; }
	public class MeshFilter : Component { public Mesh mesh; public Mesh sharedMesh { get => mesh; set => mesh = value; } }

	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
		public LightType type = LightType.Point;
		public LightShadows shadows;
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public float orthographicSize = 5f;
		public bool orthographic;
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);
		/// <summary>
		/// Finds by tag without checking that the camera is enabled, which Unity's Camera.main
		/// requires.
		/// </summary>
		public static Camera main { get { GameObject g = GameObject.FindWithTag("MainCamera"); return g != null ? g.GetComponent<Camera>() : null; } }
	}

	public static class RenderSettings
	{
		public static Color fogColor = Color.grey;
		public static float fogDensity = 0.01f;
		public static bool fog;
		public static Color ambientLight = Color.grey;
	}

	public class AudioClip : Object
	{
		public float length;
		public int samples, frequency = 44100, channels = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public int priority = 128;
		bool playing;
		float startedAt;

		public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);
		public float time { get => clip == null || !playing ? 0 : loop && clip.length > 0 ? (Time.time - startedAt) % clip.length : Math.Min(Time.time - startedAt, clip.length); set => startedAt = Time.time - value; }
		public AudioClip lastOneShot { get; private set; }

		public void Play() { playing = clip != null; startedAt = Time.time; }
		/// <summary>
		/// The delay is ignored and playback starts at once, unlike Unity, which delays the start.
		/// </summary>
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float delay) { Play(); startedAt += delay; }
		public void Stop() => playing = false;
		/// <summary>
		/// Pause acts as Stop here: time reads 0 while paused, and UnPause measures from the first
		/// start, so the pause counts as played, unlike Unity, which resumes where it paused.
		/// </summary>
		public void Pause() => playing = false;
		public void UnPause() => playing = clip != null;
		public void PlayOneShot(AudioClip c) => lastOneShot = c;
		public void PlayOneShot(AudioClip c, float volumeScale) => lastOneShot = c;
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
	}

	public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;
		public string lastPlayed { get; private set; }
		public void SetBool(string name, bool v) => parameters[name] = v;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
		public void SetInteger(string name, int v) => parameters[name] = v;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
		public void SetFloat(string name, float v) => parameters[name] = v;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
		/// <summary>
		/// A trigger stays set as a true bool until ResetTrigger, since no transition here consumes
		/// it as Unity's would.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void ResetTrigger(string name) => parameters.Remove(name);
		public void Play(string state) => lastPlayed = state;
		public void Play(string state, int layer) => lastPlayed = state;
		public void Play(string state, int layer, float normalizedTime) => lastPlayed = state;
		public void Rebind() => parameters.Clear();
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object { public float length; public WrapMode wrapMode; }

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		string playing;
		float startedAt;
		public bool isPlaying => playing != null && (clip == null || Time.time - startedAt < clip.length);
		public bool Play() { playing = clip?.name ?? ""; startedAt = Time.time; return true; }
		/// <summary>
		/// Always returns true and times isPlaying by clip's length whatever name is played; Unity
		/// returns false for a name it has no clip for.
		/// </summary>
		public bool Play(string name) { playing = name; startedAt = Time.time; return true; }
		public void Stop() => playing = null;
		public bool IsPlaying(string name) => playing == name && isPlaying;
		public void CrossFade(string name) => Play(name);
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public bool loop = true;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public float duration = 5f;
		public bool playOnAwake = true;
		public float playbackSpeed = 1f;
		public bool enableEmission = true;
		public int particleCount => playing ? 1 : 0;
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		public void Play() => playing = true;
		public void Play(bool withChildren) => playing = true;
		public void Stop() => playing = false;
		public void Stop(bool withChildren) => playing = false;
		public void Pause() => playing = false;
		public void Clear() { }
		public void Emit(int count) { }
		public void Simulate(float t) { }
	}

	public class ParticleSystemRenderer : Renderer { public Mesh mesh; }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f;
		public Font font;
	}

	public class Font : Object { }

	public static class GUI
	{
		/// <summary>Nothing is drawn here, so no immediate-mode button is ever clicked.</summary>
		public static bool Button(Rect position, string text) => false;
	}
}
