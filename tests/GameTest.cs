// Shared helper: a fresh data folder and engine per test, the player's commands, and what the screen shows.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "cargame-" + Guid.NewGuid());
	protected readonly StringWriter output = new StringWriter();

	/// <summary>The scripts' static fields as a new run starts with them: each test is a new run.</summary>
	static readonly (FieldInfo field, object value)[] statics = typeof(GameSettings).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

	protected GameTest()
	{
		Console.SetOut(output);
		foreach (var (field, value) in statics) field.SetValue(null, value);
	}

	public void Dispose()
	{
		Engine.Quit();
		Assert.False(output.ToString().Contains("Exception"), output.ToString());
		Directory.Delete(data, true);
	}

	protected void Start(int scene = 0) { Host.Start(data, scene); }

	protected void Do(params string[] commands) { foreach (var c in commands) Assert.True(Host.Run(c)); }

	/// <summary>The object, active or not, whose path is or ends in path.</summary>
	protected static GameObject Obj(string path)
	{
		return Engine.Objects.First(go => Host.PathEndsIn(go, path));
	}
	protected static T Get<T>(string path) { return Obj(path).GetComponent<T>(); }
	protected static string Text(string path) { return Get<Text>(path).text; }
	protected static T Script<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	protected static GameSettings Settings { get { return Script<GameSettings>(); } }

	/// <summary>From MainScene's start menu to the vehicle select.</summary>
	protected void ToVehicleSelect() { Start(1); Do("wait 2", "tap PlayButton", "wait 2.5"); }

	/// <summary>From MainScene's start menu into level n's scene, with car 0.</summary>
	protected void ToLevel(int n)
	{
		ToVehicleSelect();
		Settings.gamePrefs.levelUnlocked[n] = true;
		Do("click Play", "wait 0.6", "click Play", "wait 0.6");
		Host.Click("LevelSelect/" + n);
		Do("wait 3.5");
	}

	/// <summary>Runs frames until done holds, for at most the given seconds.</summary>
	protected static void WaitUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds / Time.unscaledDeltaTime && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	/// <summary>Starts a run of GamePrefs saved on the first: quits and starts again on the same data folder.</summary>
	protected void Restart(int scene = 1) { Engine.Quit(); Start(scene); }
}
