// Stand-in for the Unity engine: value types, Time, Input, Application, PlayerPrefs, Debug, camera, physics, audio and placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf {
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int RoundToInt(float v) { return (int)Math.Round(v, MidpointRounding.ToEven); }
		public static float Clamp01(float v) { return Math.Max(0f, Math.Min(1f, v)); }
	}

	// Seeded by Random.InitState, or by the HEALING_SEED environment variable at start and after Engine.Reset.
	public static class Random {
		static System.Random rng;
		static Random() { Reset(); }
		internal static void Reset() {
			int seed;
			rng = int.TryParse(Environment.GetEnvironmentVariable("HEALING_SEED"), out seed) ? new System.Random(seed) : new System.Random();
		}
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + rng.Next(0x1000001) / 16777216f * (max - min); }
	}

	public static class Time {
		/// <summary>
		/// deltaTime is a fixed step of 1/targetFrameRate, or 1/30 second when no rate is set, and
		/// Time.time advances by that step each Frame, while Unity measures the real time between
		/// frames.
		/// </summary>
		internal static float frameDelta { get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30; } }
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)Engine.time; } }
	}

	public enum KeyCode { None, Escape, Menu }

	// Set by the host. A key down is seen only during its frame, as on the engine: by Update and by each FixedUpdate step run in
	// that frame, so by none in a frame without a step. A button edge is seen during its frame's Update and by one FixedUpdate step.
	public static class Input {
		static bool held, wasHeld, down, up, fixedDown, fixedUp;
		static HashSet<KeyCode> queued = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }

		public static void SetMouse(Vector3 position, bool held) { mousePosition = position; Input.held = held; }
		public static void PressKey(KeyCode key) { queued.Add(key); }
		/// <summary>
		/// This call and the two below ignore the button number, so every button reports the one
		/// mouse state given to SetMouse; Unity tracks each mouse button separately.
		/// </summary>
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonDown(int button) { return Engine.inFixed ? fixedDown : down; }
		public static bool GetMouseButtonUp(int button) { return Engine.inFixed ? fixedUp : up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		internal static void BeginFrame() {
			down = held && !wasHeld; up = !held && wasHeld; wasHeld = held;
			fixedDown |= down; fixedUp |= up;
			keys = queued; queued = new HashSet<KeyCode>();
		}
		internal static void EndFixedStep() { fixedDown = fixedUp = false; }
		internal static void Reset() {
			held = wasHeld = down = up = fixedDown = fixedUp = false;
			queued.Clear(); keys.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxPlayer, Android, WP8Player, WSAPlayerARM }
	public enum SystemLanguage { English, French, German, Spanish, Russian, Japanese }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;

		/// <summary>
		/// The folder comes from HEALING_DATA_DIR or else the user's home, and is created on read,
		/// while Unity derives the path from the company and product names.
		/// </summary>
		public static string persistentDataPath {
			get {
				var dir = Environment.GetEnvironmentVariable("HEALING_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".healinggame");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static SystemLanguage systemLanguage {
			get {
				var locale = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(locale)) locale = Environment.GetEnvironmentVariable("LANG") ?? "";
				switch (locale.Length >= 2 ? locale.Substring(0, 2) : "") {
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "es": return SystemLanguage.Spanish;
					case "ru": return SystemLanguage.Russian;
					case "ja": return SystemLanguage.Japanese;
					default: return SystemLanguage.English;
				}
			}
		}

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		/// <summary>
		/// Quit only sets a flag for the host to read; Unity closes the player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
		internal static void Reset() { platform = RuntimePlatform.LinuxPlayer; targetFrameRate = -1; }
	}

	// Kept in PlayerPrefs.txt in the save folder, one "key<TAB>type<TAB>value" line each; written by Save.
	public static class PlayerPrefs {
		internal static Dictionary<string, KeyValuePair<string, string>> prefs;
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, KeyValuePair<string, string>> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, KeyValuePair<string, string>>();
					if (File.Exists(file))
						foreach (var line in File.ReadAllLines(file)) {
							var parts = line.Split('\t');
							if (parts.Length == 3) prefs[parts[0]] = new KeyValuePair<string, string>(parts[1], parts[2]);
						}
				}
				return prefs;
			}
		}
		static void Set(string key, string type, string value) { Prefs[key] = new KeyValuePair<string, string>(type, value); }
		static string Get(string key, string type) {
			KeyValuePair<string, string> v;
			return Prefs.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value); }
		public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0) { var v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
		public static void Save() {
			var lines = new List<string>();
			foreach (var p in Prefs) lines.Add(p.Key + "\t" + p.Value.Key + "\t" + p.Value.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public static class Debug {
		public static TextWriter output;
		/// <summary>
		/// Messages are written only when the host sets output and are otherwise dropped, while
		/// Unity always sends them to its console and log file.
		/// </summary>
		public static void Log(object message) { if (output != null) output.WriteLine(message); }
	}

	public static class Handheld {
		/// <summary>
		/// Both calls do nothing here; on mobile Unity shows and hides the system's activity
		/// indicator.
		/// </summary>
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed at 1280 by 720, unlike Unity, which reports the real window or
		/// display size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	// World units are screen pixels.
	public class Camera : Behaviour {
		static Camera fallback = new Camera();
		/// <summary>
		/// The first active Camera found is returned, or a fallback that has no GameObject, while
		/// Unity returns the first enabled camera tagged MainCamera, or null.
		/// </summary>
		public static Camera main { get { return FindObjectOfType<Camera>() ?? fallback; } }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}
	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		// The last-created active collider whose box holds the point; the direction is not used.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			var hit = new RaycastHit2D();
			foreach (var go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (var c in go.comps)
						if (c is BoxCollider2D box && box.enabled && (hit.collider == null || box.id > hit.collider.id)) {
							var p = go.transform.position;
							if (Math.Abs(origin.x - p.x) <= box.size.x / 2 && Math.Abs(origin.y - p.y) <= box.size.y / 2) hit.collider = box;
						}
			return hit;
		}
	}

	public class RectTransform : Transform {
		public Vector2 offsetMin, offsetMax, sizeDelta;
	}

	public class Sprite : Object { public Sprite(string name) { this.name = name; } }
	public class Font : Object { public Font(string name) { this.name = name; } }
	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour {
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip, lastOneShot;
		public float volume = 1;
		public bool loop, isPlaying;
		/// <summary>
		/// Play and Stop only set isPlaying and make no sound; isPlaying stays true until Stop,
		/// whereas in Unity it turns false when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public class Animator : Behaviour {
		public string currentState;
		public void Play(string stateName) { currentState = stateName; }
		public void CrossFade(string stateName, float transitionDuration) { currentState = stateName; }
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		/// <summary>
		/// Events are only written through Debug.Log and are not sent to Unity's analytics service.
		/// </summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { Debug.Log("Analytics: " + customEventName); }
	}
}
