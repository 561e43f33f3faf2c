// Stand-in for the game engine (UnityEngine): time, input, screen, platform, prefs, log and scene
// loading. The host (EngineHost, the example or a test) sets what the player and device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The frame time times timeScale.</summary>
		public static float deltaTime, time, timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode { None, D, S }

	/// <summary>Set by the host for the next frame; the down and up sets hold for that frame only.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly HashSet<int> ButtonsDown = new HashSet<int>(), ButtonsUp = new HashSet<int>();
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

		public static bool GetMouseButtonDown(int button) => ButtonsDown.Contains(button);
		public static bool GetMouseButtonUp(int button) => ButtonsUp.Contains(button);
		public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);

		internal static void Clear()
		{
			ButtonsDown.Clear();
			ButtonsUp.Clear();
			KeysDown.Clear();
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static int width, height;
		public static ScreenOrientation orientation;
	}

	public static class Application
	{
		public static bool isEditor, isMobilePlatform;
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static float GetFloat(string key, float defaultValue = 0) => _values.TryGetValue(key, out var v) ? (float)v : defaultValue;
		public static void SetFloat(string key, float value) => _values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var v) ? (int)v : defaultValue;
		public static void SetInt(string key, int value) => _values[key] = value;
		public static void DeleteKey(string key) => _values.Remove(key);
		public static void DeleteAll() => _values.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		private static Scene _active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => _active;

		public static void LoadScene(string sceneName)
		{
			_active = new Scene { name = sceneName };
			sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
		}

		internal static void Reset(string sceneName)
		{
			sceneLoaded = null;
			_active = new Scene { name = sceneName };
		}
	}
}
