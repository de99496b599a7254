/*
 * Checks the rules behind the play-through tests by calling game methods directly (EndGamePrep,
 * VehicleCrashed, BuyCostumizeVehicle) and by setting saved and static values. The helpers End, On
 * and CoinTextShakes set up a finish, read unlocked indices and detect the coin text's shake.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Indices of the true flags, so {false, true, false} gives [1].
	/// </summary>
	static int[] On(bool[] flags) { return Enumerable.Range(0, flags.Length).Where(i => flags[i]).ToArray(); }

	/// <summary>Ends the loaded level as if it were level with coins collected.</summary>
	static void End(int level, int coins)
	{
		// The level is set before EndGamePrep so the result lands in that level's slots.
		GameSceneManager.currentLevel = level;
		Script<Vehicle2DController>().coinCount = coins;
		Script<GameSceneManager>().EndGamePrep();
	}

	/// <summary>
	/// Steps one frame and treats any z rotation of the coin panel as its shake.
	/// </summary>
	static bool CoinTextShakes()
	{
		Engine.Frame();
		return Obj("Coins").transform.localEulerAngles.z != 0;
	}

	[Fact]
	public void Stars_follow_10_20_30_coins_and_the_better_score_is_kept()
	{
		ToLevel(1);
		var stars = Settings.gamePrefs.levelStarts;
		int level = 2;
		// Levels 2 to 7 each get one finish, so each result is read alone: 9 coins give 0 stars,
		// 10 and 19 give 1, 20 and 29 give 2, 30 gives 3.
		foreach (var (coins, want) in new[] { (9, 0), (10, 1), (19, 1), (20, 2), (29, 2), (30, 3) })
		{
			End(level, coins);
			Assert.Equal(want, stars[level++]);
		}
		// On level 1, 19 coins give 1 star, 20 raise it to 2, and a later 19 keeps the 2.
		End(1, 19);
		Assert.Equal(1, stars[1]);
		End(1, 20);
		Assert.Equal(2, stars[1]);
		End(1, 19);
		Assert.Equal(2, stars[1]);
	}

	[Fact]
	public void A_coin_unlocks_the_next_level_none_disables_next_and_level_19_hides_it()
	{
		ToLevel(1);
		End(1, 1);
		Assert.True(Settings.gamePrefs.levelUnlocked[2]);
		Assert.True(Get<Button>("Next").interactable);
		// No coins on level 3 leaves level 4 locked and Next unusable.
		End(3, 0);
		Assert.False(Settings.gamePrefs.levelUnlocked[4]);
		Assert.False(Get<Button>("Next").interactable);
		// Level 19 hides Next and does not unlock level 20.
		End(19, 5);
		Assert.False(Obj("Next").activeSelf);
		Assert.False(Settings.gamePrefs.levelUnlocked[20]);
	}

	[Fact]
	public void First_run_defaults_then_progress_comes_back_from_GamePrefs_dat()
	{
		Start(1);
		var prefs = Settings.gamePrefs;
		Assert.Equal(new[] { 1 }, On(prefs.levelUnlocked));
		Assert.Equal(0, prefs.currentVehilceIndex);
		Assert.Equal(0, prefs.totalCoin);
		Assert.Equal(new[] { 0 }, On(prefs.vehicleUNLockedStatus));
		// Body parts start unlocked at indices 0, 3, 6 up to 27, one for each of ten cars; every
		// other part list only at 0.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => 3 * i), On(prefs.vehicleBodyPartsUNLockedStatus));
		foreach (var parts in new[] { prefs.vehicleWheelPartsUNLockedStatus, prefs.vehicleExPartsUNLockedStatus, prefs.vehicleSpoilerPartsUNLockedStatus,
			prefs.vehicleTopPartsUNLockedStatus, prefs.vehicleHonkPartsUNLockedStatus, prefs.vehicleTurboPartsUNLockedStatus })
			Assert.Equal(new[] { 0 }, On(parts));
		Settings.gamePrefs.totalCoin = 123;
		Restart();
		// The save file must exist after quitting and starting again, and it brings back the 123
		// coins.
		Assert.True(File.Exists(Path.Combine(data, "GamePrefs.dat")));
		Do("wait 0.1");
		Assert.Equal(123, Settings.gamePrefs.totalCoin);
		Assert.Equal("123", Text("CoinText"));
		Engine.Quit();
		// An unreadable save must give the first-run defaults again: 0 coins and only level 1.
		File.WriteAllText(Path.Combine(data, "GamePrefs.dat"), "not a save");
		ToVehicleSelect();
		Do("click Play");
		Assert.Equal(0, Settings.gamePrefs.totalCoin);
		Assert.Equal(new[] { 1 }, On(Settings.gamePrefs.levelUnlocked));
	}

	[Theory, InlineData(1, false), InlineData(2, true)]
	public void Third_crash_offers_the_garage_except_in_level_1(int level, bool offered)
	{
		ToLevel(level);
		for (int crash = 0; crash < 3; crash++)
		{
			Assert.False(Obj("BackToGaragePane").activeSelf);
			Script<GameSceneManager>().VehicleCrashed();
			// 2.5 seconds after each crash lets the respawn finish before the next one.
			Do("wait 2.5");
		}
		// In level 2 the third crash shows the garage pane and leaves the gas hidden; in level 1
		// neither happens.
		Assert.Equal(offered, Obj("BackToGaragePane").activeSelf);
		Assert.Equal(!offered, Obj("Gas").activeSelf);
	}

	[Fact]
	public void The_head_touching_the_ground_crashes_each_time()
	{
		ToLevel(1);
		for (int crash = 0; crash < 2; crash++)
		{
			// Turning the car upside down puts its head on the ground, which must crash within a
			// second; two turns give a crash count of 2.
			Obj("Vehicle").transform.eulerAngles = new Vector3(0, 0, 180);
			WaitUntil(() => !Obj("Gas").activeSelf, 1);
			Do("wait 2.1");
			Assert.True(Obj("Gas").activeSelf);
		}
		Assert.Equal(2, Script<GameSceneManager>().crashcount);
	}

	[Fact]
	public void Too_few_coins_buy_neither_a_car_nor_a_part_and_shake_the_coin_text()
	{
		ToVehicleSelect();
		var garage = Script<GarageManager>();
		Do("click NextVehicle", "wait 0.6");
		garage.BuyCostumizeVehicle();
		Assert.True(CoinTextShakes());
		Assert.False(Settings.gamePrefs.vehicleUNLockedStatus[1]);
		// The wait lets the first shake end, so the later check sees only a new one.
		Do("wait 1.2", "click PrevVehicle", "wait 0.6", "click Play", "wait 0.6", "click Tab1", "click Wheels/Scroll/View/Items/1");
		// Choosing a locked wheel alone must not shake the text; only a failed buy does.
		Assert.False(CoinTextShakes());
		garage.BuyCostumizeVehicle();
		Assert.True(CoinTextShakes());
		Assert.False(Settings.gamePrefs.vehicleWheelPartsUNLockedStatus[1]);
		Assert.Equal(0, Settings.gamePrefs.vehicleConfigs[0].wheelIndex);
		Assert.True(Obj("Wheels/Scroll/View/Items/1/Lock").activeSelf);
		Assert.Equal(0, Settings.gamePrefs.totalCoin);
		Assert.Equal("0", Text("CoinText"));
	}

	[Theory, InlineData(7, "GameSceneCity"), InlineData(12, "GameSceneIce"), InlineData(16, "GameSceneIce")]
	public void A_level_loads_its_scene_and_track(int level, string scene)
	{
		ToLevel(level);
		Assert.Equal(scene, Application.loadedLevelName);
		// The level's track must be instantiated as "Track" plus its number plus "(Clone)".
		Assert.Contains(Engine.Objects, o => o.name == "Track" + level + "(Clone)");
	}
}
