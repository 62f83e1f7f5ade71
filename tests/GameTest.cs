using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's host, as `dotnet run --project example` does, runs its
/// typed commands and reads what they print.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter(), errors = new StringWriter();
	readonly TextWriter stdout = Console.Out, stderr = Console.Error;

	protected GameTest()
	{
		Console.SetOut(output);
		Console.SetError(errors);
		Engine.Reset();
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
		Console.SetError(stderr);
	}

	protected string Printed => output.ToString();
	protected string Errors => errors.ToString();

	/// <summary>Starts with these PlayerPrefs saved by an earlier run.</summary>
	protected void Start(params (string key, int value)[] prefs)
	{
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		Host.Start();
	}

	/// <summary>A start after the tutorial: the main menu shows.</summary>
	protected void StartAtMenu(params (string key, int value)[] prefs) =>
		Start(prefs.Concat(new[] { ("TutorialCleared", 1), ("Intro watched", 1) }).ToArray());

	/// <summary>Runs the commands and returns what they print.</summary>
	protected string Do(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string c in commands) Host.Do(c);
		return output.ToString().Substring(from);
	}

	protected static GameObject Obj(string path) => Host.Find(path);
	protected static T Get<T>(string path) => Host.Find(path).GetComponent<T>();
	protected static bool Shown(string path) => Host.Find(path).activeInHierarchy;
	protected static MoveScript Blob => Get<MoveScript>("char");
	protected static string[] Clones(string part) =>
		Engine.roots.Where(g => g.name.EndsWith("(Clone)") && g.name.Contains(part)).OrderBy(g => g.transform.position.y).Select(g => g.name).ToArray();

	protected static GameObject Spawn(string resource) => (GameObject)UnityEngine.Object.Instantiate(Resources.Load(resource));

	protected static object Field(object target, string name) =>
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	protected static void SetField(object target, string name, object value) =>
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
}
