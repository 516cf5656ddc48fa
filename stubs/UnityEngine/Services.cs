// Stand-in for Unity's static services that the scripts call: PlayerPrefs (kept in a file),
// Debug (to a log file, as a player's log), Random, Application (scene loading through
// EngineLoop, OpenURL, Quit), Input (keys the start presses for one frame) and Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Kept in the JSON file named by path (setting: PLAYERPREFS_FILE), written on each change.</summary>
	public static class PlayerPrefs
	{
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json";
		private static Dictionary<string, object> data;
		private static string loadedPath;

		private static Dictionary<string, object> Data()
		{
			if (data == null || loadedPath != path)
			{
				data = new Dictionary<string, object>();
				loadedPath = path;
				if (File.Exists(path))
				{
					foreach (KeyValuePair<string, JsonElement> kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
					{
						data[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? kv.Value.GetInt32() : (object)kv.Value.GetString();
					}
				}
			}
			return data;
		}

		private static void Set(string key, object value)
		{
			Data()[key] = value;
			Save();
		}

		private static void Save()
		{
			File.WriteAllText(path, JsonSerializer.Serialize(data));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Data().TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Data().TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static bool HasKey(string key)
		{
			return Data().ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Data().Remove(key))
			{
				Save();
			}
		}
	}

	/// <summary>Writes to the file named by logPath (setting: UNITY_LOG_FILE), not to the screen.</summary>
	public static class Debug
	{
		public static string logPath = Environment.GetEnvironmentVariable("UNITY_LOG_FILE") ?? "Player.log";

		private static void Write(string level, object message)
		{
			File.AppendAllText(logPath, level + message + Environment.NewLine);
		}

		public static void Log(object message)
		{
			Write(string.Empty, message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static float value { get { return (float)random.NextDouble(); } }

		/// <summary>The max is excluded; an empty range gives min.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitRequested;

		/// <summary>The start registers how each scene is built, as Unity's scene files would.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			EngineLoop.sceneBuilders[name] = builder;
		}

		/// <summary>The scene registered under that name replaces this one at the next frame.</summary>
		public static void LoadLevel(string name)
		{
			EngineLoop.RequestScene(name);
		}

		public static void LoadLevelAsync(string name)
		{
			EngineLoop.RequestScene(name);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Opening " + url);
			openedURLs.Add(url);
		}

		/// <summary>Ends the run: the start stops once it sees this.</summary>
		public static void Quit()
		{
			quitRequested = true;
		}
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		/// <summary>The key is down for the whole of the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			pressed.Add(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		internal static void BeginFrame()
		{
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}
}
