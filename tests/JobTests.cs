using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : GameTest
{
	[Fact]
	public void Splash_triggers_sounds_and_loads_main_scene()
	{
		Start();
		Do("wait 0.2");
		Assert.Equal(new[] { "Splash" }, Get<Animator>("Splash").triggers);
		Assert.True(Get<AudioSource>("Splash").isPlaying);
		Assert.Contains("Analytics: session started", output.ToString());
		Do("wait 2.0");
		Assert.Equal("Splash", Application.loadedLevelName);
		Do("wait 0.2");
		Assert.Equal("MainScene", Application.loadedLevelName);
	}

	[Fact]
	public void Driving_to_the_flag_collects_coins_and_ends_the_level()
	{
		ToLevel(1);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Do("press Gas", "wait 6");
		Assert.Equal("5", Text("CoinCount"));
		Assert.True(Obj("EndPanel").activeSelf);
	}
}
