// Stand-in for the Unity engine's services that the scripts call: PlayerPrefs, Resources, Input,
// Application, Handheld, Social, the asset types, UnityEngine.UI, UnityEngine.SceneManagement and
// UnityEngine.SocialPlatforms. What a player would see or hear is printed, a line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	/// <summary>Kept in memory and, when PLAYERPREFS names a file, loaded from it and written back on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, object>();
			string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
			if (file != null && File.Exists(file))
				foreach (string[] line in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(l => l.Length == 3))
					values[line[0]] = line[1] == "int" ? int.Parse(line[2]) : line[2];
			return values;
		}

		static void Set(string key, object value)
		{
			Values()[key] = value;
			string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
			if (file != null)
				File.WriteAllLines(file, values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
		}

		public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => Set(key, value);
		public static bool HasKey(string key) => Values().ContainsKey(key);
		public static IEnumerable<KeyValuePair<string, object>> All() => Values();

		public static void DeleteAll()
		{
			values = new Dictionary<string, object>();
			string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
			if (file != null && File.Exists(file)) File.Delete(file);
		}
	}

	/// <summary>Assets that the host registered under a path; a registered GameObject is a prefab, outside the scene.</summary>
	public class Resources
	{
		static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

		public static void Register(string path, Object asset)
		{
			if (asset is GameObject g) Engine.roots.Remove(g);
			assets.Add((path, asset));
		}

		public static Object Load(string path) => assets.FirstOrDefault(a => a.path == path).asset;
		public static Object[] LoadAll(string path) => LoadAll<Object>(path);
		public static T[] LoadAll<T>(string path) where T : Object =>
			assets.Where(a => a.path == path || a.path.StartsWith(path + "/")).Select(a => a.asset).OfType<T>().ToArray();
	}

	public enum KeyCode { Escape }

	/// <summary>A key that the host presses is down in the next frame only.</summary>
	public static class Input
	{
		static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();
		public static void Press(string key) => pressed.Add(key);
		internal static void Next() { down = pressed; pressed = new HashSet<string>(); }
		public static bool GetButtonDown(string button) => down.Contains(button);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
	}

	public static class Application
	{
		/// <summary>Set by Quit: the host ends the run.</summary>
		public static bool quit;
		public static void Quit() { Console.WriteLine("quit"); quit = true; }
	}

	public enum FullScreenMovieControlMode { CancelOnInput }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color background, FullScreenMovieControlMode mode) => Console.WriteLine("video " + path);
	}

	public static class Social
	{
		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("leaderboards");
			foreach (var board in SocialPlatforms.Leaderboards.scores) SocialPlatforms.Leaderboards.Show(board.Key);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			SocialPlatforms.Leaderboards.Scores(board).Add(score);
			callback?.Invoke(true);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>The scores reported to each board, which Social and Play Games both show.</summary>
	public static class Leaderboards
	{
		public static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
		public static List<long> Scores(string board) => scores.TryGetValue(board, out var s) ? s : scores[board] = new List<long>();
		public static void Show(string board) => Console.WriteLine("leaderboard " + board + ": " + string.Join(" ", Scores(board)));
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; }
	public class Button : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The load happens at the end of the frame.</summary>
		public static void LoadScene(string name) => Engine.sceneToLoad = name;
	}
}
