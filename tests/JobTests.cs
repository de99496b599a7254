/*
 * Plays the game as a user would, through Host commands such as wait, tap, click, press, release
 * and key, from the splash through the menus, garage, level select, loading, driving, finishing,
 * pausing, audio and saving. Each test begins with Start, ToVehicleSelect or ToLevel from GameTest
 * and then alternates commands with checks on objects found by path, their components, captured
 * console output and the saved GamePrefs. The waits give animations and scene loads time to finish
 * before the next check.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : GameTest
{
	static Vector3 Pos(string path) { return Obj(path).transform.position; }
	/// <summary>
	/// activeInHierarchy, so an object under a hidden parent counts as inactive, unlike the
	/// activeSelf checks used elsewhere.
	/// </summary>
	static bool Active(string path) { return Obj(path).activeInHierarchy; }

	[Fact]
	public void Splash_triggers_sounds_and_loads_main_scene()
	{
		Start();
		Do("wait 0.2");
		// The animator must have received exactly one trigger, named Splash.
		Assert.Equal(new[] { "Splash" }, Get<Animator>("Splash").triggers);
		Assert.True(Get<AudioSource>("Splash").isPlaying);
		Assert.Contains("Analytics: session started", output.ToString());
		// At 2.2 seconds the splash is still loaded and by 2.4 the main scene is, so the load
		// falls between.
		Do("wait 2.0");
		Assert.Equal("Splash", Application.loadedLevelName);
		Do("wait 0.2");
		Assert.Equal("MainScene", Application.loadedLevelName);
	}

	[Fact]
	public void Main_menu_play_button_falls_rests_and_opens_vehicle_select_when_tapped()
	{
		Start(1);
		// A tap while the button is still falling must not bring car 0 up within a second.
		Do("wait 0.3", "tap PlayButton", "wait 1");
		Assert.False(Active("Vehicles/Vehicle0"));
		Do("wait 1");
		Assert.True(Pos("PlayButton").y < 0);
		Do("tap PlayButton");
		Assert.Equal("Sound13", Get<AudioSource>("SoundManager").clip.name);
		Assert.True(Active("PlayEffect"));
		Do("wait 2.5");
		// After the second tap the button must sit at x 8, checked to one decimal.
		Assert.Equal(8, Pos("PlayButton").x, 1);
		Assert.False(Active("MusicButton"));
		Assert.True(Active("Platform") && Active("Vehicles/Vehicle0"));
	}

	[Fact]
	public void Vehicle_select_changes_cars_and_buys_a_locked_one()
	{
		ToVehicleSelect();
		Assert.False(Active("PrevVehicle"));
		Do("click NextVehicle", "wait 0.6");
		Assert.True(Active("Vehicles/Vehicle1") && !Active("Vehicles/Vehicle0"));
		// Car 1 costs 100 and the run starts with no coins, so neither Play nor Buy is usable.
		Assert.Equal("100", Text("BuyPanel/Cost"));
		Assert.False(Get<Button>("PlayPanel/Play").interactable);
		Assert.False(Get<Button>("Buy").interactable);
		// Eight more steps from car 1 reach car 9, where Next hides; one step back shows car 8
		// again.
		for (int i = 0; i < 8; i++) Do("click NextVehicle", "wait 0.6");
		Assert.False(Active("NextVehicle"));
		Do("click PrevVehicle", "wait 0.6");
		Assert.True(Active("NextVehicle") && Active("Vehicles/Vehicle8"));
		for (int i = 0; i < 7; i++) Do("click PrevVehicle", "wait 0.6");
		// Seven steps back from car 8 reached car 1; the coins are set first and car 1 is then
		// reselected by stepping away and back.
		Settings.gamePrefs.totalCoin = 150;
		Do("click PrevVehicle", "wait 0.6", "click NextVehicle", "wait 0.6", "click Buy", "wait 0.6");
		Assert.True(Settings.gamePrefs.vehicleUNLockedStatus[1]);
		// 150 coins less the price of 100 leaves 50.
		Assert.Equal("50", Text("Coins/CoinText"));
		Assert.True(Get<Button>("PlayPanel/Play").interactable);
		Do("click Play");
		Assert.Equal(1, Settings.gamePrefs.currentVehilceIndex);
	}

	[Fact]
	public void Customize_applies_parts_and_buys_a_locked_one()
	{
		ToVehicleSelect();
		Do("click Play", "wait 0.6");
		Assert.True(Active("Customize/Colors"));
		Assert.True(Active("Colors/Scroll/View/Items/1/Lock"));
		Do("click Tab1", "wait 0.6");
		Assert.True(Active("Customize/Wheels") && !Active("Customize/Colors"));
		Assert.False(Active("Wheels/Scroll/View/Items/0/Lock"));
		Assert.True(Active("Wheels/Scroll/View/Items/2/Lock"));
		Do("click Wheels/Scroll/View/Items/2", "wait 0.6");
		// Clicking a locked wheel previews it on the car without saving it, so wheelIndex stays 0.
		Assert.Equal("1/2", Get<SpriteRenderer>("Vehicle0/FrontWheel").sprite.name);
		Assert.Equal("40", Text("BuyPanel/Cost"));
		Assert.Equal(0, Settings.gamePrefs.vehicleConfigs[0].wheelIndex);
		Settings.gamePrefs.totalCoin = 100;
		Do("click Wheels/Scroll/View/Items/2", "wait 0.6", "click Buy", "wait 0.6");
		// 100 coins less the wheel's price of 40 leaves 60.
		Assert.Equal(60, Settings.gamePrefs.totalCoin);
		Assert.Equal(2, Settings.gamePrefs.vehicleConfigs[0].wheelIndex);
		Assert.False(Active("Wheels/Scroll/View/Items/2/Lock"));
		Do("click Tab4", "wait 0.6", "click Tops/Scroll/View/Items/0", "wait 0.1");
		Assert.Equal("4/0", Get<SpriteRenderer>("Vehicle0/Top").sprite.name);
		// A new run on the same data folder must show the bought wheel unlocked and still fitted.
		Engine.Quit();
		ToVehicleSelect();
		Do("click Play", "wait 0.6", "click Tab1", "wait 0.6");
		Assert.False(Active("Wheels/Scroll/View/Items/2/Lock"));
		Assert.Equal("1/2", Get<SpriteRenderer>("Vehicle0/FrontWheel").sprite.name);
	}

	[Fact]
	public void Level_select_lists_levels_and_carries_the_car_into_the_level()
	{
		ToVehicleSelect();
		// Two stars for level 1 light Star0 and Star1, so Star1/On is on and Star2/On off.
		Settings.gamePrefs.levelStarts[1] = 2;
		Do("click Play", "wait 0.6", "click Play", "wait 0.6");
		Assert.Equal("1", Text("LevelSelect/1/Number"));
		Assert.True(Active("LevelSelect/1/Stars/Star1/On") && !Active("LevelSelect/1/Stars/Star2/On"));
		Assert.True(Active("LevelSelect/2/Lock"));
		Assert.False(Get<Button>("LevelSelect/2").interactable);
		Do("click LevelSelect/1");
		Assert.True(Active("Loading"));
		Do("wait 3.5");
		Assert.Equal("GameScene", Application.loadedLevelName);
		// The car object must have been carried into the level under VehicleSingleton.
		Assert.Equal("VehicleSingleton/Vehicle", Host.Path(GameObject.Find("Vehicle")));
	}

	[Fact]
	public void Back_returns_through_the_menus_to_the_start_menu()
	{
		ToVehicleSelect();
		Do("click Play", "wait 0.6", "click Play", "wait 0.6", "click Back", "wait 0.6");
		Assert.True(Active("Customize/Colors") && Active("Back2"));
		Do("click Back2", "wait 0.6");
		Assert.True(Active("NextVehicle") && !Active("Back2"));
		Do("click Back", "wait 0.6");
		Assert.True(Active("MusicButton") && !Active("Platform"));
		// Back on the start menu the play button is seen mid-fall between y 5 and 11, then resting
		// below 0 two seconds on.
		Assert.InRange(Pos("PlayButton").y, 5, 11);
		Do("wait 2");
		Assert.True(Pos("PlayButton").y < 0);
	}

	[Fact]
	public void Loading_screen_lights_up_fills_and_loads()
	{
		ToVehicleSelect();
		Do("click Play", "wait 0.6", "click Play", "wait 0.6", "click LevelSelect/1", "wait 0.7");
		// 0.7 seconds after the click only the first light is on; at 1.9 the third is on and the
		// bar is between 0.6 and 0.7 full; by 3.2 the game scene has loaded.
		Assert.True(Active("Loading/Light1") && !Active("Loading/Light2"));
		Do("wait 1.2");
		Assert.True(Active("Loading/Light3"));
		Assert.InRange(Get<Image>("Loading/Bar").fillAmount, 0.6f, 0.7f);
		Do("wait 1.3");
		Assert.Equal("GameScene", Application.loadedLevelName);
	}

	[Fact]
	public void Driving_with_the_pedals_moves_the_car_and_the_camera()
	{
		ToLevel(1);
		var start = Pos("Vehicle");
		Do("press Gas", "wait 1");
		Assert.True(Pos("Vehicle").x > start.x + 2);
		// Holding gas must tint the pedal image, enlarge it, widen the camera, raise the motor
		// pitch and keep the camera 5 units ahead of the car.
		Assert.True(Get<Image>("Gas/GasImage").color.r < 0.8f);
		Assert.True(Obj("Gas/GasImage").transform.localScale.x > 1.7f);
		Assert.True(Camera.main.orthographicSize > 10);
		Assert.True(Get<AudioSource>("SoundManager/Motor").pitch > 1.5f);
		Assert.Equal(Pos("Vehicle").x + 5, Camera.main.transform.position.x, 1);
		Do("release Gas", "wait 1");
		var stopped = Pos("Vehicle").x;
		Do("wait 0.5");
		// After a second off the gas the car must stay put to two decimals over the next half
		// second.
		Assert.Equal(stopped, Pos("Vehicle").x, 2);
		Do("press Brake", "wait 1");
		Assert.True(Pos("Vehicle").x < stopped - 2);
	}

	[Fact]
	public void A_coin_counts_once_and_flies_to_the_counter()
	{
		ToLevel(1);
		Do("press Gas", "wait 1.2", "release Gas");
		Assert.Equal("1", Text("CoinCount"));
		Assert.Equal("Sound11", Get<AudioSource>("SoundManager").clip.name);
		Assert.Equal(1, Script<Vehicle2DController>().coinCount);
		Do("wait 1");
		// A second later the collected coin is inactive and parented to CoinTarget.
		Assert.False(Obj("Coin0").activeSelf);
		Assert.Equal("CoinTarget", Obj("Coin0").transform.parent.name);
	}

	[Fact]
	public void A_checkpoint_becomes_the_respawn_point_once()
	{
		ToLevel(1);
		Do("press Gas");
		// Polled for up to 3 seconds because the frame on which the flag appears depends on the
		// driving.
		WaitUntil(() => Active("CheckPoint/Flag"), 3);
		Assert.Equal("Sound17", Get<AudioSource>("SoundManager").clip.name);
		Do("release Gas", "wait 1");
		var gm = Script<GameSceneManager>();
		Assert.Equal(Pos("CheckPoint").x, gm.lastCheckPoint.x);
		// The checkpoint's collider is switched off after the first hit, which the test takes as
		// the sign it counts once.
		Assert.False(Get<BoxCollider2D>("CheckPoint").enabled);
	}

	[Fact]
	public void Falling_off_the_track_crashes_and_respawns_at_the_start()
	{
		ToLevel(1);
		Do("press Brake");
		// Reversing off the track start must crash within 8 seconds, which the hidden gas pedal
		// shows.
		WaitUntil(() => !Active("Gas"), 8);
		Do("release Brake", "wait 2.1");
		Assert.True(Active("Gas") && Active("Boost"));
		// After the crash the car must be back near x 0 and between y 0.5 and 2.1.
		Assert.Equal(0, Pos("Vehicle").x, 1);
		Assert.InRange(Pos("Vehicle").y, 0.5f, 2.1f);
	}

	[Fact]
	public void Spinning_in_the_air_counts_flips()
	{
		ToLevel(1);
		Do("press Brake");
		WaitUntil(() => Text("FlipCount") == "1", 8);
		// With precision 0 this only demands a tilt that rounds to a nonzero number of degrees.
		Assert.NotEqual(0, Obj("Vehicle").transform.eulerAngles.z, 0);
	}

	[Fact]
	public void Boost_pushes_the_car_and_refills()
	{
		ToLevel(8);
		Do("click Boost");
		Assert.True(Script<Vehicle2DController>().GetComponent<Rigidbody2D>().velocity.x > 20);
		Assert.True(Get<AudioSource>("SoundManager/Turbo").isPlaying);
		Assert.True(Active("Vehicle/Turbo/TurboEffect"));
		Assert.False(Get<Button>("Boost").interactable);
		Do("wait 10");
		// Ten seconds into the refill the fill is about half, and by 20.5 the button is usable
		// again.
		Assert.InRange(Get<Image>("Boost").fillAmount, 0.4f, 0.6f);
		Do("wait 10.5");
		Assert.True(Get<Button>("Boost").interactable);
		// The space key must boost as the button does.
		Do("key space", "wait 0.02");
		Assert.True(Script<Vehicle2DController>().GetComponent<Rigidbody2D>().velocity.x > 10);
	}

	[Fact]
	public void Finish_keeps_stars_unlocks_the_next_level_and_counts_up()
	{
		ToLevel(4);
		// Coin19 is hidden so the run collects 19 coins, one short of two stars.
		Obj("Coin19").SetActive(false);
		Do("press Gas", "wait 13");
		Assert.False(Active("Gas"));
		Assert.True(Active("EndPanel"));
		Assert.Equal(19, Settings.gamePrefs.totalCoin);
		// 19 coins give one star, and finishing unlocks level 5.
		Assert.Equal(1, Settings.gamePrefs.levelStarts[4]);
		Assert.True(Settings.gamePrefs.levelUnlocked[5]);
		var stop = Pos("Vehicle").x;
		Do("wait 5");
		Assert.Equal(stop, Pos("Vehicle").x, 0);
		Assert.Equal("19", Text("EndCoins"));
		// The end panel shows the star count by scale: Star0 at 1, Star1 at 0.
		Assert.Equal(1, Obj("EndPanel/Stars/Star0/On").transform.localScale.x, 2);
		Assert.Equal(0, Obj("EndPanel/Stars/Star1/On").transform.localScale.x, 2);
	}

	[Fact]
	public void Finish_with_enough_coins_on_the_third_level_offers_the_garage()
	{
		ToLevel(1);
		Settings.gamePrefs.totalCoin = 60;
		// gameCount is a static set before finishing; with 60 coins the garage pane replaces the
		// end panel.
		GameSceneManager.gameCount = 3;
		Do("press Gas", "wait 5.5");
		Assert.True(Active("GaragePane") && !Active("EndPanel"));
		Do("wait 1", "click GaragePane/Continue", "wait 1.5");
		Assert.True(Active("EndPanel"));
		// Set again before the retry so the second finish meets the same condition.
		GameSceneManager.gameCount = 3;
		Do("click Retry", "wait 3.5", "press Gas", "wait 6.5", "click GaragePane/Garage", "wait 3.5");
		Assert.Equal("MainScene", Application.loadedLevelName);
		Do("wait 1");
		Assert.True(Active("Customize/Colors"));
	}

	[Fact]
	public void After_a_level_next_retry_and_menu()
	{
		ToLevel(1);
		Do("press Gas", "wait 5.5", "release Gas", "click Retry", "wait 3.5");
		Assert.Equal(1, GameSceneManager.currentLevel);
		// Retry keeps level 1 and starts the coin count from 0.
		Assert.Equal("0", Text("CoinCount"));
		Do("press Gas", "wait 5.5", "release Gas", "click Next", "wait 3.5");
		Assert.Equal(2, GameSceneManager.currentLevel);
		Do("press Gas");
		WaitUntil(() => Active("EndPanel"), 10);
		Do("release Gas", "wait 1", "click Menu", "wait 3.5");
		Assert.Equal("MainScene", Application.loadedLevelName);
		Do("wait 1");
		Assert.True(Active("LevelSelect/3"));
		// After this session's finishes the saved total is 20 coins.
		Assert.Equal(20, Settings.gamePrefs.totalCoin);
		Assert.DoesNotContain(Engine.Objects, o => o.name == "Vehicle");
		// Back in the menu no car remains and exactly one SoundAndMusic exists.
		Assert.Single(Engine.Objects, o => o.name == "SoundAndMusic");
	}

	[Fact]
	public void Pause_stops_time_and_resume_restarts_it()
	{
		ToLevel(1);
		Do("click Pause", "wait 1.2");
		Assert.Equal(0, Time.timeScale);
		Assert.False(Active("Gas"));
		Assert.Equal(0, Pos("PausePanel").y, 1);
		var x = Pos("Vehicle").x;
		Do("wait 1");
		// With the time scale at 0 the car must not move during a one-second wait.
		Assert.Equal(x, Pos("Vehicle").x);
		Do("click Resume", "wait 1.2");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Active("Gas"));
		// The pause panel slides between y 0 when shown and y 1000 when hidden.
		Assert.Equal(1000, Pos("PausePanel").y, 1);
	}

	[Fact]
	public void Music_and_sound_buttons_switch_off_and_are_remembered()
	{
		Start(1);
		Do("wait 0.1", "click MusicButton", "click SoundButton");
		Assert.True(Active("MusicButton/Off") && Active("SoundButton/Off"));
		Assert.False(Get<AudioSource>("MusicManager").isPlaying);
		Do("click MusicButton");
		Assert.True(Get<AudioSource>("MusicManager").isPlaying);
		// A new run on the same folder must remember sound off and music back on.
		Restart();
		Assert.False(Active("MusicButton/Off"));
		Assert.True(Active("SoundButton/Off"));
		Do("wait 2", "tap PlayButton", "wait 0.1");
		// With sound off, tapping the play button must not start the sound manager.
		Assert.False(Get<AudioSource>("SoundManager").isPlaying);
		ToLevel(1);
		Assert.True(Active("PausePanel/SoundButton/Off") && !Active("PausePanel/MusicButton/Off"));
		Do("click Pause", "wait 1", "click PausePanel/SoundButton", "click PausePanel/MusicButton");
		Assert.True(Active("PausePanel/MusicButton/Off") && !Active("PausePanel/SoundButton/Off"));
		Assert.False(Get<AudioSource>("MusicManager").isPlaying);
		// The saved "Sound" key reads 1 after sound is switched back on; 0 is only the fallback
		// when the key is missing.
		Assert.Equal(1, PlayerPrefs.GetInt("Sound", 0));
	}

	[Fact]
	public void Progress_starts_fresh_and_is_saved_between_runs()
	{
		ToLevel(1);
		Do("press Gas", "wait 5.5", "release Gas", "click Menu", "wait 4");
		Restart();
		Do("wait 0.1");
		var prefs = Settings.gamePrefs;
		// One finish of level 1 with 5 coins gives 5 coins in total, unlocks level 2 and no stars,
		// as 5 is under 10.
		Assert.Equal(5, prefs.totalCoin);
		Assert.True(prefs.levelUnlocked[2]);
		Assert.Equal(0, prefs.levelStarts[1]);
		Assert.Equal("5", Text("Coins/CoinText"));
	}

	[Fact]
	public void Analytics_logs_each_screen()
	{
		ToLevel(1);
		var log = output.ToString();
		Assert.Contains("Analytics: screen MainScene", log);
		Assert.Contains("Analytics: screen GameScene", log);
	}

	[Fact]
	public void Persistent_objects_outlive_loads_and_are_replaced_after_menu()
	{
		Start(1);
		var sound = Script<SoundAndMusic>();
		Do("wait 0.2");
		// The PlayEk scale must not yet be 1 after 0.2 seconds, which shows its animation is
		// running.
		Assert.NotEqual(1, Obj("PlayEk").transform.localScale.x, 2);
		Engine.LoadScene("MainScene");
		Do("wait 0.1");
		// Reloading the main scene must keep the same SoundAndMusic object and no duplicate.
		Assert.Same(sound, Script<SoundAndMusic>());
		Assert.Single(Engine.Objects, o => o.name == "SoundAndMusic");
		ToLevel(1);
		sound = Script<SoundAndMusic>();
		Assert.Same(sound, SoundAndMusic.Instance);
		Do("press Gas", "wait 5.5", "release Gas", "click Menu", "wait 4");
		// The earlier instance tests false, as a destroyed Unity object does, while a new one
		// exists.
		Assert.False(sound);
		Assert.NotNull(Script<SoundAndMusic>());
	}
}
