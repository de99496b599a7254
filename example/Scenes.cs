// The game's scenes, built in code as the engine would load them from its scene files, and the resources
// that the scripts load (track prefabs and blank placeholder sprites). Engine scenes are not written.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code, wiring script fields by hand before LoadScene sends Awake;
/// Host.Start calls Register after Engine.Reset and before the first LoadScene, because the scene
/// builders and the sprite and track resources exist only once Register has run.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layer of the ground colliders (garage platform, track ground); each wheel gets the mask 1
	/// &lt;&lt; 8 = 256, which selects only this layer.
	/// </summary>
	public const int GroundLayer = 8;
	/// <summary>
	/// Customize panel names by index p; in MainScene panel 0 gets 3 items and each other panel 10,
	/// and p picks which single VehiclePartLockChecker flag is set.
	/// </summary>
	static readonly string[] partPanels = { "Colors", "Wheels", "Exhausts", "Spoilers", "Tops", "Horns", "Turbos" };

	/// <summary>Pedals: press and release handlers, by the pedal's object.</summary>
	public static readonly Dictionary<GameObject, (Action press, Action release)> pedals = new Dictionary<GameObject, (Action, Action)>();

	/// <summary>
	/// pedals is emptied only here, not on each level load, so keys from destroyed levels stay in
	/// it; Host.Pedal skips them by testing that each key is alive and active.
	/// </summary>
	public static void Register()
	{
		pedals.Clear();
		Engine.RegisterScene("Splash", 0, Splash);
		Engine.RegisterScene("MainScene", 1, MainScene);
		// The three level scenes share the Level builder and differ only in name and in build
		// index 2, 3 or 4.
		Engine.RegisterScene("GameScene", 2, Level);
		Engine.RegisterScene("GameSceneCity", 3, Level);
		Engine.RegisterScene("GameSceneIce", 4, Level);
		// Body colour sprites '0/v/c', 10 vehicles x 3 colours = 30; the loop below adds part
		// sprites 'p/i', 6 kinds x 10 = 60.
		for (int v = 0; v < 10; v++)
			for (int c = 0; c < 3; c++) Sprite("0/" + v + "/" + c);
		for (int p = 1; p < 7; p++)
			for (int i = 0; i < 10; i++) Sprite(p + "/" + i);
		for (int n = 1; n <= 19; n++)
		{
			// A per-pass copy: a for loop has one n for all passes, so a lambda over n itself
			// would see 20 if it ran after the loop.
			int level = n;
			Engine.RegisterResource("Tracks/" + n, Engine.MakePrefab(() => Track(level)));
		}
	}

	/// <summary>
	/// Each placeholder sprite is named by its own path, so a sprite name printed by Host.Show
	/// tells which resource the scripts loaded.
	/// </summary>
	static void Sprite(string path) { Engine.RegisterResource(path, new Sprite { name = path }); }

	/// <summary>
	/// The parent is set before the position, so x and y are local to the parent, or world
	/// coordinates when there is none.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		var t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// A clickable control: an Image and a Button whose onClick runs the handler; Host.Click finds
	/// controls by this Button.
	/// </summary>
	static GameObject Control(string name, GameObject parent, Action onClick, float x = 0, float y = 0, bool active = true)
	{
		var go = Obj(name, parent, x, y, active);
		go.AddComponent<Image>();
		go.AddComponent<Button>().onClick.AddListener(onClick);
		return go;
	}

	/// <summary>
	/// A state marker: a child holding only an Image, named Off and inactive unless told otherwise.
	/// </summary>
	static GameObject Mark(GameObject parent, string name = "Off", bool active = false)
	{
		var mark = Obj(name, parent, 0, 0, active);
		mark.AddComponent<Image>();
		return mark;
	}

	/// <summary>Gives a control the start and final points that UIManager slides it between, and puts it at the start.</summary>
	static GameObject Slides(GameObject go, float startX, float startY, float finalX, float finalY)
	{
		var points = go.AddComponent<UIPositionsScript>();
		// The point objects have no parent, so their positions are world coordinates, the same
		// kind as the position go gets below.
		points.startPosition = Obj(go.name + "Start", null, startX, startY);
		points.finalPosition = Obj(go.name + "Final", null, finalX, finalY);
		// Sets the world position; every control slid in MainScene has no parent, so world and
		// local agree.
		go.transform.position = new Vector3(startX, startY, 0);
		return go;
	}

	static AudioClip[] Clips(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i }).ToArray();
	}

	static GameObject Analytics()
	{
		var ga = Obj("GAv3");
		ga.AddComponent<GoogleAnalyticsV3>();
		return ga;
	}

	static Camera MainCamera()
	{
		var cam = Obj("Main Camera").AddComponent<Camera>();
		// At z -10 with orthographic size 10 the camera shows 20 units of height, so one unit is
		// 720 / 20 = 36 pixels and the 1280-pixel width spans about 35.6 units; Host uses this
		// scale to place world objects.
		cam.transform.position = new Vector3(0, 0, -10);
		cam.orthographicSize = 10;
		return cam;
	}

	static void Splash()
	{
		var splash = Obj("Splash");
		splash.AddComponent<Splash>();
		splash.AddComponent<Animator>();
		splash.AddComponent<AudioSource>().clip = new AudioClip { name = "Bubble" };
		Analytics().AddComponent<Google>();
	}

	static LoadingAnimation Loading(GameSceneManager gm)
	{
		var panel = Obj("Loading", null, 0, 0, false);
		var loading = panel.AddComponent<LoadingAnimation>();
		// The panel is built inactive; once shown, Host.Show prints this bar as filled 0.00, since
		// it lists any image with fillAmount below 1 that way.
		Obj("Bar", panel).AddComponent<Image>().fillAmount = 0;
		loading.lights = Enumerable.Range(1, 3).Select(i => Mark(panel, "Light" + i)).ToArray();
		loading.tipText = Label("TipText", Obj("Tip", panel));
		loading.tips = new string[0];
		loading.blinkTimer = 0.6f;
		loading.gm = gm;
		return loading;
	}

	static void MainScene()
	{
		Analytics();
		var eventSystem = Obj("EventSystem").AddComponent<EventSystem>();
		MainCamera();

		var soundAndMusic = Obj("SoundAndMusic");
		// isPersistant is set during the build, before LoadScene sends Awake, where
		// Singleton.Awake reads it; the same holds for VehicleSingleton below.
		soundAndMusic.AddComponent<SoundAndMusic>().isPersistant = true;
		var sm = Obj("SoundManager", soundAndMusic).AddComponent<SoundManager>();
		sm.gameObject.AddComponent<AudioSource>();
		sm.sounds = Clips("Sound", 18);
		sm.audioSourceMotor = Obj("Motor", sm.gameObject).AddComponent<AudioSource>();
		sm.audioSourceMotor.clip = new AudioClip { name = "Motor" };
		sm.turbo = Obj("Turbo", sm.gameObject).AddComponent<AudioSource>();
		sm.turbo.clip = new AudioClip { name = "Turbo" };
		var mm = Obj("MusicManager", soundAndMusic).AddComponent<MusicManager>();
		mm.gameObject.AddComponent<AudioSource>();
		mm.musics = Clips("Music", 1);

		var vehicleSingleton = Obj("VehicleSingleton");
		vehicleSingleton.AddComponent<VehicleSingleton>().isPersistant = true;

		var settings = Obj("GameSettings").AddComponent<GameSettings>();
		var managers = Obj("GarageManager");
		var garage = managers.AddComponent<GarageManager>();
		var ui = managers.AddComponent<UIManager>();
		settings.garageManager = garage;
		settings.uiManager = ui;
		garage.uiManager = ui;
		garage.gameController = settings;
		garage.eventSystem = eventSystem;
		garage.vehicleSingelton = vehicleSingleton;
		garage.wheelMaterial = new PhysicsMaterial2D();
		// Vehicle i costs 100 x i coins: 0, 100, ..., 900, so Vehicle0 is free.
		garage.vehicleCosts = Enumerable.Range(0, 10).Select(i => i * 100).ToArray();
		// One cost per body colour, matching the 3 colour items built below.
		garage.vehicleBodyPartCost = new[] { 0, 50, 100 };
		// The six part kinds share one array object, 20 x i: 0, 20, ..., 180; a change through any
		// of these fields changes all six.
		garage.vehicleWheelPartCost = garage.vehicleExPartCost = garage.vehicleSpoilerPartCost = garage.vehicleTopPartCost =
			garage.vehicleHonkPartCost = garage.vehicleTurboPartCost = Enumerable.Range(0, 10).Select(i => i * 20).ToArray();

		garage.vehicles = Obj("Vehicles");
		for (int i = 0; i < 10; i++) Vehicle(i, garage.vehicles);
		// Child 0 is Vehicle0, since the loop above adds the vehicles in order 0 to 9.
		garage.mainVehicle = garage.vehicles.transform.GetChild(0).gameObject;
		garage.vehicleTempPosition = Obj("VehicleTempPosition", null, 0, 2).transform;
		// Inactive garage ground: a 12 x 1 box at y -1.5, so its top is at y -1 and it spans x -6
		// to 6.
		garage.platform = Obj("Platform", null, 0, -1.5f, false);
		garage.platform.layer = GroundLayer;
		garage.platform.AddComponent<BoxCollider2D>().size = new Vector2(12, 1);

		// Each sliding control is built inactive at its start point, off the screen as Host sees
		// it; NextVehicle goes from (900, 0) to (500, 0), and only 500 is within the 640-pixel
		// half-width, so Host.Click refuses it until it is active and has moved in.
		ui.nextVehicleButton = Slides(Control("NextVehicle", null, garage.ShowNextVehicle, 0, 0, false), 900, 0, 500, 0);
		ui.prevVehicleButton = Slides(Control("PrevVehicle", null, garage.ShowPrevVehicle, 0, 0, false), -900, 0, -500, 0);
		// buyButton is a panel without a Button; the clickable child is Buy, path BuyPanel/Buy,
		// which moves with the panel.
		ui.buyButton = Slides(Obj("BuyPanel", null, 0, 0, false), 0, -900, 0, -250);
		Obj("Icon", ui.buyButton).AddComponent<Image>();
		Label("Cost", ui.buyButton);
		Control("Buy", ui.buyButton, garage.BuyCostumizeVehicle);
		ui.playButton = Slides(Obj("PlayPanel", null, 0, 0, false), 900, -250, 450, -250);
		Mark(Control("Play", ui.playButton, garage.NextButton), "Ready");
		ui.coinText = Slides(Obj("Coins", null, 0, 0, false), -900, 300, -450, 300);
		Label("CoinText", ui.coinText, "0");
		ui.backButton = Slides(Control("Back", null, garage.BackToMainMenu, 0, 0, false), -900, -300, -550, -300);
		// Back2 ends where Back does, at (-550, -300), but comes up from below; PathEndsIn keeps
		// 'Back' from matching Back2, whose path neither equals nor ends in '/Back'.
		ui.backButton2 = Slides(Control("Back2", null, garage.BackToMainMenu2, 0, 0, false), -550, -900, -550, -300);

		ui.contumizePanel = Slides(Obj("Customize", null, 0, 0, false), -1500, 0, 0, 0);
		garage.vehiclePanels = new GameObject[7];
		garage.panelActiveButtons = new GameObject[7];
		var colorImages = new List<Image>();
		for (int p = 0; p < 7; p++)
		{
			int panel = p;
			Control("Tab" + p, ui.contumizePanel, () => garage.OpenVehiclePanel(panel));
			garage.panelActiveButtons[p] = Mark(ui.contumizePanel, "Active" + p);
			garage.vehiclePanels[p] = Obj(partPanels[p], ui.contumizePanel, 0, 0, false);
			// Items sit under Scroll/View/Items, so an item's path is e.g.
			// Customize/Wheels/Scroll/View/Items/3; a bare '3' also matches other panels' items
			// and level buttons, and Host.Find takes an active one, on the screen first.
			var items = Obj("Items", Obj("View", Obj("Scroll", garage.vehiclePanels[p])));
			// 3 items for body colours, 10 for each other part: the lengths of the cost arrays
			// above.
			for (int i = 0; i < (p == 0 ? 3 : 10); i++)
			{
				int part = i;
				var item = Control(i.ToString(), items, () => garage.ApplyVehiclePart(part));
				// Items start dark grey, not white, so Host.Show prints their colour when the
				// image is fully filled.
				item.GetComponent<Image>().color = new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
				Mark(item, "Lock", true);
				var checker = item.AddComponent<VehiclePartLockChecker>();
				checker.gameController = settings;
				// Exactly one flag is true, chosen by panel index: p = 2 sets exh, p = 6 sets
				// turbo.
				checker.body = p == 0; checker.wheel = p == 1; checker.exh = p == 2; checker.spo = p == 3;
				checker.top = p == 4; checker.horn = p == 5; checker.turbo = p == 6;
				// Only the three body-colour item images, in order 0 to 2, go into
				// vehicleColorBodiesImages.
				if (p == 0) colorImages.Add(item.GetComponent<Image>());
			}
		}
		garage.vehicleColorBodiesImages = colorImages.ToArray();

		ui.levelSelectMenu = Slides(Obj("LevelSelect", null, 0, 0, false), 0, 900, 0, 0);
		for (int n = 1; n <= 19; n++)
		{
			// Buttons 1 to 19 match Tracks/1 to Tracks/19, but all run SelectLevel with no number;
			// Host.Click makes the clicked button EventSystem.current's selected object before
			// invoking it.
			var level = Control(n.ToString(), ui.levelSelectMenu, garage.SelectLevel);
			level.AddComponent<LevelStarChecker>().gameSettings = settings;
			var stars = Obj("Stars", level);
			for (int s = 0; s < 3; s++) Mark(Obj("Star" + s, stars), "On");
			Label("Number", level);
			Mark(level, "Lock");
		}

		ui.playBackground = Obj("PlayBackground");
		ui.playBackground.AddComponent<Image>();
		ui.playEk = Obj("PlayEk");
		var pulse = ui.playEk.AddComponent<scaleScript>();
		pulse.x = 1.2f;
		pulse.f = 0.5f;
		// soundButton holds the control named MusicButton, wired to ChangeMusic, and sfxButton the
		// one named SoundButton, wired to ChangeSfx; commands use the object names, and Level does
		// the same.
		ui.soundButton = Control("MusicButton", null, garage.ChangeMusic);
		Mark(ui.soundButton);
		ui.sfxButton = Control("SoundButton", null, garage.ChangeSfx);
		Mark(ui.sfxButton);

		// A world object, so Host maps it through the camera: y 11 is 11 x 36 = 396 pixels up,
		// past the 360-pixel half-height, so it is off the screen where it is built.
		var playButton = Obj("PlayButton", null, 0, 11, false);
		playButton.AddComponent<SpriteRenderer>();
		playButton.AddComponent<Rigidbody2D>();
		playButton.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		playButton.AddComponent<TypeScript>();
		Obj("Tip", playButton, 1, 0);
		var effect = Obj("PlayEffect", null, 0, 0, false);
		effect.AddComponent<ParticleSystem>();
		effect.AddComponent<CFX_ShurikenThreadFix>();
		// A 40 x 2 box at y -5: top at y -4, x from -20 to 20, wider than the 35.6 units the
		// camera shows.
		Obj("Floor", null, 0, -5).AddComponent<BoxCollider2D>().size = new Vector2(40, 2);
		var input = Obj("MainMenu").AddComponent<WorldSpaceInputCheck>();
		input.playButton = playButton;
		input.particleEffect = effect;
		// Target at x 8, that is 8 x 36 = 288 pixels right of the centre, on the screen.
		input.playButtonLerpPos = Obj("PlayButtonTarget", null, 8, 0).transform;
		input.garageManager = garage;
		garage.playButtonScript = input;
		garage.loadingPanel = Loading(null).gameObject;
	}

	/// <summary>Vehicle i: body, wheel joints and the children that the scripts look up by index.</summary>
	static void Vehicle(int index, GameObject parent)
	{
		// The car starts inactive, 2 above Vehicles, and its controller disabled.
		var car = Obj("Vehicle" + index, parent, 0, 2, false);
		car.AddComponent<SpriteRenderer>();
		car.AddComponent<Rigidbody2D>().mass = 200;
		car.AddComponent<BoxCollider2D>().size = new Vector2(4, 1.2f);
		var controller = car.AddComponent<Vehicle2DController>();
		controller.enabled = false;
		// Wheel adds the wheel child and a WheelJoint2D on the car and returns the joint; the
		// front wheel sits at x 1.4, the back at -1.4.
		controller.frontwheel = Wheel(car, "FrontWheel", 1.4f, true);
		controller.backwheel = Wheel(car, "BackWheel", -1.4f, false);
		// Children in build order: FrontWheel 0, BackWheel 1, CenterOfMass 2, Exhaust 3, Head 4,
		// Spoiler 5, Top 6, Horn 7, Turbo 8; adding or moving a child shifts the indices after it.
		Obj("CenterOfMass", car, 0, -0.3f);
		Obj("Exhaust", car, -2, -0.3f).AddComponent<SpriteRenderer>();
		var head = Obj("Head", car, 0.3f, 1);
		head.AddComponent<VehicleCrashChecker>();
		// The head box, 0.6 high at y 1, covers 0.7 to 1.3, just above the body box's top at 0.6.
		head.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.6f);
		Obj("Spoiler", car, -1.8f, 0.8f).AddComponent<SpriteRenderer>();
		Obj("Top", car, 0, 0.9f).AddComponent<SpriteRenderer>();
		Obj("Horn", car, 1.9f, 0).AddComponent<SpriteRenderer>();
		var turbo = Obj("Turbo", car, -2, 0.3f);
		turbo.AddComponent<SpriteRenderer>();
		var effect = Obj("TurboEffect", turbo, 0, 0, false);
		effect.AddComponent<ParticleSystem>();
		effect.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
	}

	/// <summary>
	/// Each call adds another WheelJoint2D to the car, so a car ends with two, the front one first;
	/// the wheel is scaled 0.8 and hangs 0.8 below the car's centre.
	/// </summary>
	static WheelJoint2D Wheel(GameObject car, string name, float x, bool front)
	{
		var wheel = Obj(name, car, x, -0.8f);
		wheel.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		wheel.AddComponent<SpriteRenderer>();
		var body = wheel.AddComponent<Rigidbody2D>();
		wheel.AddComponent<CircleCollider2D>();
		var script = wheel.AddComponent<WheelColliderScript>();
		script.isw1 = front;
		script.mask = 1 << GroundLayer;
		var joint = car.AddComponent<WheelJoint2D>();
		joint.connectedBody = body;
		return joint;
	}

	/// <summary>
	/// Builds no track; the Tracks/n prefabs come from the resources that Register adds.
	/// </summary>
	static void Level()
	{
		Analytics();
		Obj("GameSettings").AddComponent<GameSettings>();
		Obj("EventSystem").AddComponent<EventSystem>();
		var camera = MainCamera();
		var follower = camera.gameObject.AddComponent<CameraFollower>();
		follower.xDistane = 5;
		follower.enabled = false;

		var controller = Obj("GameController");
		var gm = controller.AddComponent<GameSceneManager>();
		controller.AddComponent<GameControllerSingleton>();
		gm.camera = gm.cam = camera;

		gm.inGameUI = Obj("Controls");
		// Gas presses run R1 and releases R2, Brake L1 and L2; pedals have no Button, so
		// Host.Click cannot reach them, only Host.Pedal through the pedals map.
		gm.r = Pedal("Gas", gm.inGameUI, gm.R1, gm.R2);
		gm.l = Pedal("Brake", gm.inGameUI, gm.L1, gm.L2);
		gm.b = Control("Boost", gm.inGameUI, gm.UseBoost);
		gm.boostButton = gm.b.GetComponent<Button>();
		Control("Pause", gm.inGameUI, gm.PauseLevel);
		gm.cointext = Label("CoinCount", gm.inGameUI, "0");
		gm.flipCounText = Label("FlipCount", gm.inGameUI, "0");
		gm.coinLerpPos = Obj("CoinLerpPos", null, 100, 650);
		gm.worldSpaceLerpPos = Obj("CoinTarget");

		// The pause panel is active but 1000 up, past the screen, so its Resume and sound buttons
		// fail Host's on-screen test until it moves; PauseZero and PauseStart hold the centre and
		// this hidden spot.
		gm.pausepanel = Obj("PausePanel", null, 0, 1000);
		gm.zeroPos = Obj("PauseZero", null, 0, 0);
		gm.zeroPosStart = Obj("PauseStart", null, 0, 1000);
		Control("Resume", gm.pausepanel, gm.ResumeLevel);
		gm.soundButton = Control("MusicButton", gm.pausepanel, gm.UpdateMusic);
		Mark(gm.soundButton);
		gm.sfxButton = Control("SoundButton", gm.pausepanel, gm.UpdateSFX);
		Mark(gm.sfxButton);

		gm.loading = Loading(gm);
		gm.destroyObjects = Obj("DestroyObjects");

		var endPanel = Obj("EndPanel", null, 0, -1000, false);
		var end = endPanel.AddComponent<EndGamePanelAnimationScript>();
		end.stars = Obj("Stars", endPanel);
		// The stars' On markers are active but scaled to zero, and Host.OnScreen treats zero scale
		// as off the screen, so Host.Show lists none until they grow.
		for (int s = 0; s < 3; s++) Mark(Obj("Star" + s, end.stars), "On", true).transform.localScale = Vector3.zero;
		end.zeroPos = Obj("EndZero");
		end.coinText = Label("EndCoins", endPanel, "0");
		end.gm = gm;
		gm.endGamePanelScript = end;
		gm.nextButton = Control("Next", endPanel, gm.NextLevel);
		Control("Retry", endPanel, gm.RetryLevel);
		Control("Menu", endPanel, gm.Reset);

		// GaragePane (ingame false) gets the end panel as endScreen; BackToGaragePane (ingame
		// true) is kept by its BackToGarage script.
		gm.garagepane = GaragePane("GaragePane", gm, false);
		gm.garagepane.GetComponent<BackToGarage>().endScreen = endPanel;
		gm.backtogarage = GaragePane("BackToGaragePane", gm, true).GetComponent<BackToGarage>();
	}

	/// <summary>
	/// A pedal has an Image child and no Button; its handlers are stored in pedals under the pedal
	/// object.
	/// </summary>
	static GameObject Pedal(string name, GameObject parent, Action press, Action release)
	{
		var pedal = Obj(name, parent);
		Obj(name + "Image", pedal).AddComponent<Image>();
		pedals[pedal] = (press, release);
		return pedal;
	}

	static GameObject GaragePane(string name, GameSceneManager gm, bool ingame)
	{
		var pane = Obj(name, null, 0, -1000, false);
		var back = pane.AddComponent<BackToGarage>();
		back.gm = gm;
		back.ingame = ingame;
		back.startPos = Obj(name + "Start", null, 0, -1000);
		back.zeroPos = Obj(name + "Zero");
		Control("Garage", pane, () => back.GoToGarage(true));
		Control("Continue", pane, () => back.GoToGarage(false));
		return pane;
	}

	/// <summary>Track n: start point, checkpoint halfway and final flag after the last coin, flat ground, 5 x n coins
	/// (40 at most) at the car's height, and a fall trigger 40 below the ground and wider than it.</summary>
	static GameObject Track(int n)
	{
		// Five coins per level number, capped at 40: level 3 gets 15, level 8 and later 40.
		int coins = Math.Min(5 * n, 40);
		// last is the x of the last coin: level 1 has 5 coins, so last = 4 + 2.5 x 4 = 14, and the
		// ground runs from -12 to 14 + 24 = 38.
		float last = 4 + 2.5f * (coins - 1), left = -12, right = last + 24;
		var track = Obj("Track" + n);
		Obj("Start", track, 0, 1);
		var points = Obj("Points", track);
		// Between coins coins / 2 - 1 and coins / 2 (integer division): with 5 coins, 4 + 2.5 x 2
		// - 1.25 = 7.75, between coin 1 at 6.5 and coin 2 at 9.
		var checkPoint = Obj("CheckPoint", points, 4 + 2.5f * (coins / 2) - 1.25f, 1.5f);
		Trigger(checkPoint, 1, 4);
		checkPoint.AddComponent<CheckPoint>();
		Obj("Flag", checkPoint, 0, 1, false).AddComponent<SpriteRenderer>();
		var flag = Obj("FinalFlag", points, last + 4, 1.5f);
		Trigger(flag, 2, 6);
		flag.AddComponent<FinalFlagScript>();
		// Centred between left and right at y -10 and 20 high, so its top is y 0; on level 1 it is
		// 50 wide.
		var ground = Obj("Ground", track, (left + right) / 2, -10);
		ground.layer = GroundLayer;
		ground.AddComponent<BoxCollider2D>().size = new Vector2(right - left, 20);
		for (int i = 0; i < coins; i++)
		{
			var coin = Obj("Coin" + i, track, 4 + 2.5f * i, 0.6f);
			Trigger(coin, 1, 1);
			coin.AddComponent<TypeScript>().type = 99;
		}
		// The fall trigger spans y -80 to -60 and is 100 wider than the ground on each side: 250
		// on level 1.
		var fall = Obj("FallTrigger", track, (left + right) / 2, -70);
		Trigger(fall, right - left + 200, 20);
		fall.AddComponent<FallTrigger>();
		return track;
	}

	/// <summary>
	/// A trigger box centred on the object; triggers report overlaps but do not block bodies.
	/// </summary>
	static void Trigger(GameObject go, float width, float height)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(width, height);
	}
}
