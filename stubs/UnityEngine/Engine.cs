// Plain stand-in of the Unity engine's static services: Time, Input, PlayerPrefs, Application, SystemInfo,
// QualitySettings, Screen, Debug, Resources and the coroutine yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time => (float)Host.gameTime;
	}

	public enum KeyCode { None, Alpha1, Alpha2, Alpha3, Space, Escape, LeftArrow, RightArrow }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration { get; internal set; }

		public static KeyCode KeyFromName(string name)
		{
			switch (name)
			{
				case "1": return KeyCode.Alpha1;
				case "2": return KeyCode.Alpha2;
				case "3": return KeyCode.Alpha3;
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				default: throw new ArgumentException("Input Key named: " + name + " is unknown");
			}
		}

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
		public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
	}

	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> store = new SortedDictionary<string, object>(StringComparer.Ordinal);

		public static void SetInt(string key, int value) => store[key] = value;
		public static void SetFloat(string key, float value) => store[key] = value;
		public static void SetString(string key, string value) => store[key] = value ?? "";
		public static int GetInt(string key, int defaultValue = 0) => store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => store.ContainsKey(key);
		public static void DeleteAll() => store.Clear();
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Host.RequestLoad(name);
		public static void LoadLevel(int index) => Host.RequestLoad(index);
		public static int loadedLevel => Host.SceneIndex;
		public static string loadedLevelName => Host.SceneName;
		/// <summary>
		/// Only prints the address to standard output, unlike Unity, which opens it in the system's
		/// browser.
		/// </summary>
		public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				// The identifier comes from this environment variable or else from a hash of the
				// machine name, unlike Unity, which takes it from the device.
				string id = Environment.GetEnvironmentVariable("BB_DEVICE_ID");
				if (!string.IsNullOrEmpty(id)) return id;
				uint h = 2166136261;
				foreach (char c in Environment.MachineName) h = (h ^ c) * 16777619;
				return h.ToString("x8") + "device";
			}
		}
	}

	public static class QualitySettings
	{
		public static int currentLevel { get; private set; } = 1;
		public static void SetQualityLevel(int index) => currentLevel = index;
		public static int GetQualityLevel() => currentLevel;
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen { public static int sleepTimeout = SleepTimeout.SystemSetting; }

	public static class Debug
	{
		public static void Log(object message) => Host.WriteLog(message?.ToString() ?? "Null");
		/// <summary>
		/// Errors go to the same log as plain messages with no severity mark, unlike Unity, which
		/// records them as errors.
		/// </summary>
		public static void LogError(object message) => Host.WriteLog(message?.ToString() ?? "Null");
		public static void LogException(Exception e) => Host.WriteLog(Host.Describe(e));
	}

	public static class Resources
	{
		// Art is not shipped: any name gives a blank placeholder texture of that name.
		public static Object Load(string path) => string.IsNullOrEmpty(path) ? null : new Texture2D(path);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool finished;
		internal object waiting;
		internal double resumeAt;
		internal long resumeFrame;
	}
}
