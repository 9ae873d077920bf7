// The tests' harness: each test starts the game as the example does (the example's scene builders, driven by its
// commands), on a fresh data folder, with the engine and the game's static state as at program start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	// The game's static fields as they were before any scene ran, put back before each test.
	static readonly List<KeyValuePair<FieldInfo, object>> initialStatics = SnapshotStatics();

	protected readonly string dataPath = Directory.CreateTempSubdirectory("game-test-").FullName;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		Console.SetOut(output);
		Relaunch();
	}

	/// <summary>The program starts anew on the same data folder: no object, the game's statics as at start.</summary>
	protected static void Relaunch()
	{
		Host.Reset();
		foreach (var field in initialStatics) field.Key.SetValue(null, field.Value);
		Lean.Localization.LeanLocalization.CurrentLanguage = "English";
		Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
		Scenes.RegisterAll();
	}

	static List<KeyValuePair<FieldInfo, object>> SnapshotStatics()
	{
		var fields = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type type in typeof(GameController).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly) fields.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
		}
		return fields;
	}

	/// <summary>Runs the example's commands, one a line; gives what they and the game printed.</summary>
	protected string Play(params string[] lines)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string line in lines) Commands.Run(line, output);
		return output.ToString().Substring(start);
	}

	protected static GameObject Find(string path) => Commands.Find(path);

	protected static T Find<T>(string path) where T : Component => Commands.Find(path).GetComponent<T>();

	protected string Show(string path) => Play("show " + path);

	// A script that threw during the test fails it (the player loop goes on after an exception, as the engine's).
	public void Dispose()
	{
		List<Exception> errors = new List<Exception>(Host.Errors);
		Host.Reset();
		Console.SetOut(console);
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
		Assert.Empty(errors);
	}
}
