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

	/// <summary>The active object named name, or whose path ends in name, that has a T; one on the screen first.</summary>
	public static GameObject Find<T>(string name)
	{
		return Engine.Objects.Where(go => go.activeInHierarchy && go.GetComponent<T>() != null && PathEndsIn(go, name)).OrderBy(go => !OnScreen(go)).FirstOrDefault();
	}

	/// <summary>A world point on the screen, from its centre: the inverse of Camera.ScreenToWorldPoint.</summary>
	static Vector3 ScreenPoint(Camera cam, Vector3 p)
	{
		float unit = cam.orthographicSize / (Screen.height / 2f);
		Vector3 c = cam.transform.position;
		return new Vector3((p.x - c.x) / unit, (p.y - c.y) / unit, 0);
	}

	/// <summary>Whether the object lies on the 1280 x 720 screen, not at scale zero: the UI as placed (centred on 0, 0),
	/// what lives in the world (sprites, bodies, colliders, effects) as the camera sees it.</summary>
	static bool OnScreen(GameObject go)
	{
		var cam = Camera.main;
		bool world = go.GetComponent<SpriteRenderer>() != null || go.GetComponent<Rigidbody2D>() != null || go.GetComponent<Collider2D>() != null || go.GetComponent<ParticleSystem>() != null;
		Vector3 p = world && cam != null ? ScreenPoint(cam, go.transform.position) : go.transform.position, scale = go.transform.lossyScale;
		return Math.Abs(p.x) <= Screen.width / 2f && Math.Abs(p.y) <= Screen.height / 2f && scale.x != 0 && scale.y != 0;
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
		var fault = control == null ? "no such active control" : !OnScreen(control) ? "not on the screen" : !control.GetComponent<Button>().interactable ? "not interactable" : null;
		if (fault != null)
		{
			Console.WriteLine("cannot click " + name + ": " + fault);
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
		Engine.Click(ScreenPoint(Camera.main, target.transform.position) + new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		Engine.Frame();
	}

	public static void Show()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		if (Camera.main is Camera cam) Console.WriteLine("camera: at " + cam.transform.position + ", size " + cam.orthographicSize.ToString("F2"));
		foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy && OnScreen(o)).ToArray())
		{
			var path = Path(go);
			if (go.GetComponent<Text>() is Text text) Console.WriteLine(path + ": " + text.text);
			var button = go.GetComponent<Button>();
			if (button != null) Console.WriteLine(path + ": " + (button.interactable ? "interactable" : "not interactable"));
			if (go.GetComponent<Image>() is Image image)
			{
				var white = image.color.Equals(Color.white);
				if (image.fillAmount < 1) Console.WriteLine(path + ": filled " + image.fillAmount.ToString("F2"));
				else if (!white) Console.WriteLine(path + ": colour " + image.color);
				else if (button == null) Console.WriteLine(path + ": shown");
			}
			if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) Console.WriteLine(path + ": " + (sprite.sprite != null ? "sprite " + sprite.sprite.name : "shown"));
			if (go.GetComponent<ParticleSystem>() is ParticleSystem effect && effect.isPlaying) Console.WriteLine(path + ": effect playing");
			foreach (var audio in go.GetComponents<AudioSource>().Where(a => a.isPlaying))
				Console.WriteLine(path + ": playing " + (audio.clip != null ? audio.clip.name : "nothing"));
			if (go.GetComponent<Rigidbody2D>() != null) Console.WriteLine(path + ": at " + go.transform.position);
		}
	}
}
