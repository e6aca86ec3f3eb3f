// Stand-in for the Unity engine (UnityEngine): Time, Input, Debug, PlayerPrefs, JsonUtility, Application, Screen, TextAsset, Resources, AnimationCurve.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Unity's fixedDeltaTime is a settable property, 0.02 by default, and deltaTime follows
		/// real frame time; here the step is fixed at 1/60 s and each frame lasts exactly that.
		/// </summary>
		public const float fixedDeltaTime = 1f / 60f;
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = fixedDeltaTime;
			deltaTime = fixedDeltaTime * timeScale;
			exact += deltaTime;
			time = (float)exact;
		}

		static double exact;
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = 0; exact = 0; frameCount = 0; timeScale = 1; }
	}

	public enum KeyCode { None = 0, Space = 32, A = 97, D = 100, J = 106, K = 107, S = 115, W = 119, Escape = 27, Return = 13 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode k) => keys.Contains(k);
		public static bool GetKeyDown(KeyCode k) => keys.Contains(k) && !last.Contains(k);
	}

	public class Logger
	{
		public bool logEnabled = true;
	}

	public static class Debug
	{
		public static Logger logger { get; } = new Logger();
		static void Write(string prefix, object m) { if (logger.logEnabled) Console.WriteLine(prefix + m); }
		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
	}

	// Kept in the JSON file named by BRAWLER_PREFS (default ~/.local/share/brawler/playerprefs.json).
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string PathName => Environment.GetEnvironmentVariable("BRAWLER_PREFS") is string p && p != ""
			? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "brawler", "playerprefs.json");
		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
				{
					var p = PathName;
					data = File.Exists(p) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(p)) : new Dictionary<string, string>();
				}
				return data;
			}
		}
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
		/// <summary>
		/// Each SetString writes the whole file at once; Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		public static void SetString(string key, string value) { Data[key] = value; Save(); }
		public static void Save()
		{
			var p = PathName;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(p)));
			File.WriteAllText(p, JsonSerializer.Serialize(Data));
		}
		internal static void Forget() { data = null; }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// System.Text.Json with IncludeFields also writes public properties and skips private
		/// [SerializeField] fields, unlike Unity's JsonUtility, which ignores properties and writes
		/// those fields.
		/// </summary>
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public static class Application
	{
		/// <summary>
		/// Fixed values here; Unity reports the platform it runs on and the device's language.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static bool runInBackground;
		public static int targetFrameRate = -1;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
		public static int sleepTimeout = -2;
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public byte[] bytes { get; }
		public TextAsset(string text) { this.text = text; bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(string name, byte[] data) { this.name = name; bytes = data; text = Encoding.UTF8.GetString(data); }
		public override string ToString() => text;
	}

	public static class Resources
	{
		static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		/// <summary>
		/// Unity's untyped Load returns an asset of any type; this one looks only for a prefab.
		/// </summary>
		public static Object Load(string path) => Load(path, typeof(GameObject));
		public static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset)) return LoadText("Resources/" + path);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (!File.Exists(Path.Combine(Host.AssetsRoot, "Resources", path + ".json"))) return null;
				var go = Host.LoadPrefab("Resources/" + path);
				return type == typeof(GameObject) ? go : go.GetComponent(type);
			}
			return null;
		}

		// A text asset: the file <path>.* under the assets folder.
		internal static TextAsset LoadText(string path)
		{
			if (texts.TryGetValue(path, out var t)) return t;
			var full = Path.Combine(Host.AssetsRoot, path);
			var dir = Path.GetDirectoryName(full);
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			if (file == null) return null;
			return texts[path] = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
		}

		internal static void Forget() => texts.Clear();
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0, 0) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		// Cubic Hermite between keys from their tangents; clamped outside the keys.
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			var last = keys[keys.Length - 1];
			if (t >= last.time) return last.value;
			int i = 0;
			while (t > keys[i + 1].time) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
				+ (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}
}
