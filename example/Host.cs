// The host: plays the engine's part for the game. It starts the engine with the game's scenes, runs frames and
// turns the player's typed commands into clicks, pedal presses, taps and keys.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	/// <summary>Starts a fresh engine on the data folder and loads scene 0.</summary>
	public static void Start(string dataFolder, int scene = 0)
	{
		Engine.Reset();
		Application.persistentDataPath = dataFolder;
		System.IO.Directory.CreateDirectory(dataFolder);
		Scenes.Register();
		Engine.LoadScene(scene);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < (int)Math.Round(seconds / Time.unscaledDeltaTime); i++) Engine.Frame();
	}

	public static string Path(GameObject go)
	{
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	/// <summary>Whether the object's path is name or ends in it.</summary>
	public static bool PathEndsIn(GameObject go, string name)
	{
		var path = Path(go);
		return path == name || path.EndsWith("/" + name);
	}

	/// <summary>The active object named name, or whose path ends in name, that has a T.</summary>
	public static GameObject Find<T>(string name)
	{
		return Engine.Objects.FirstOrDefault(go => go.activeInHierarchy && go.GetComponent<T>() != null && PathEndsIn(go, name));
	}

	/// <summary>Runs one command line; returns false when it is not understood.</summary>
	public static bool Run(string line)
	{
		var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string command = words[0], arg = words.Length > 1 ? words[1].Trim() : "";
		switch (command)
		{
			case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return true;
			case "click": Click(arg); return true;
			case "press":
			case "release": Pedal(arg, command == "press"); return true;
			case "tap": Tap(arg); return true;
			case "key" when arg == "space": Engine.Key(KeyCode.Space); Engine.Frame(); return true;
			case "show": Show(); return true;
		}
		Console.WriteLine("unknown command: " + line.Trim());
		return false;
	}

	public static void Click(string name)
	{
		var control = Find<Button>(name);
		if (control == null || !control.GetComponent<Button>().interactable)
		{
			Console.WriteLine("cannot click " + name + ": " + (control == null ? "no such active control" : "not interactable"));
			return;
		}
		if (EventSystem.current != null) EventSystem.current.currentSelectedGameObject = control;
		control.GetComponent<Button>().onClick.Invoke();
		Engine.Frame();
	}

	public static void Pedal(string name, bool press)
	{
		var pedal = Scenes.pedals.Keys.FirstOrDefault(p => p && p.name == name && p.activeInHierarchy);
		if (pedal == null)
		{
			Console.WriteLine("cannot " + (press ? "press " : "release ") + name + ": no such active pedal");
			return;
		}
		(press ? Scenes.pedals[pedal].press : Scenes.pedals[pedal].release)();
		Engine.Frame();
	}

	public static void Tap(string name)
	{
		var target = GameObject.Find(name);
		if (target == null || Camera.main == null)
		{
			Console.WriteLine("cannot tap " + name + ": no such active object");
			return;
		}
		var cam = Camera.main;
		float unit = cam.orthographicSize / (Screen.height / 2f);
		Vector3 p = target.transform.position, c = cam.transform.position;
		Engine.Click(new Vector3(Screen.width / 2f + (p.x - c.x) / unit, Screen.height / 2f + (p.y - c.y) / unit, 0));
		Engine.Frame();
	}

	public static void Show()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy).ToArray())
		{
			var path = Path(go);
			if (go.GetComponent<Text>() is Text text) Console.WriteLine(path + ": " + text.text);
			if (go.GetComponent<Button>() is Button button) Console.WriteLine(path + ": " + (button.interactable ? "interactable" : "not interactable"));
			if (go.GetComponent<Image>() is Image image && image.fillAmount < 1) Console.WriteLine(path + ": filled " + image.fillAmount.ToString("F2"));
			foreach (var audio in go.GetComponents<AudioSource>().Where(a => a.isPlaying))
				Console.WriteLine(path + ": playing " + (audio.clip != null ? audio.clip.name : "nothing"));
			if (go.GetComponent<Rigidbody2D>() != null) Console.WriteLine(path + ": at " + go.transform.position);
		}
	}
}
