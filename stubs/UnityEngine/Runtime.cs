// Stand-in for the engine (UnityEngine): time, input, screen, application, saved settings, logging,
// the on-screen keyboard and audio. The host (EngineHost) sets what the device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool[] mouseHeld = new bool[3];
		internal static bool[] mouseDown = new bool[3];

		public static Vector3 mousePosition { get; set; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		internal static bool quitRequested;
		internal static RuntimePlatform? platformOverride;
		static string data;

		public static void Quit() { quitRequested = true; }

		public static RuntimePlatform platform
		{
			get
			{
				if (platformOverride.HasValue) return platformOverride.Value;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		// A folder of this run.
		public static string dataPath
		{
			get
			{
				if (data == null)
				{
					data = Path.Combine(Path.GetTempPath(), "game-run-" + Environment.ProcessId, "Data");
					Directory.CreateDirectory(data);
				}
				return data;
			}
		}
	}

	// In memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class QualitySettings
	{
		internal static int level = 4;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message)
		{
			EngineHost.errors.Add(message.ToString());
			Console.WriteLine("Error: " + message);
		}
	}

	public enum TouchScreenKeyboardType { Default = 0 }

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard current;
		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			current = new TouchScreenKeyboard { text = text };
			return current;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	// There is no sound device.
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		[NonSerialized] Dictionary<string, float> parameters = new Dictionary<string, float>();

		/// <summary>
		/// Any name is accepted and true is returned. Unity returns false for a parameter the mixer
		/// does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
	}
}
