/*
 * Runs each effect script on bare objects built in code, stepping the engine frame by frame and
 * checking the transform, activity or particle state the script leaves. Each test gets a reset
 * engine and the per-test data folder from GameTest; Near allows a distance of 0.001 between
 * vectors.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The effect scripts, each on objects of its own outside any scene.</summary>
public class EffectTests : GameTest
{
	public EffectTests()
	{
		Engine.Reset();
		Application.persistentDataPath = data;
		// Created here because the base class's Dispose deletes this folder recursively, and
		// Directory.Delete throws when it is missing.
		Directory.CreateDirectory(data);
	}

	static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

	static void Near(Vector3 want, Vector3 got) { Assert.True((want - got).magnitude < 1e-3f, "want " + want + ", got " + got); }

	[Fact]
	public void AutoDestructShuriken_deactivates_or_destroys_once_its_particles_die()
	{
		var kept = new GameObject("Kept");
		var gone = new GameObject("Gone");
		kept.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		// gone leaves OnlyDeactivate unset, and the checks expect it to be destroyed rather than
		// deactivated.
		gone.AddComponent<CFX_AutoDestructShuriken>();
		foreach (var go in new[] { kept, gone })
		{
			go.GetComponent<ParticleSystem>().duration = 0.8f;
			go.GetComponent<ParticleSystem>().Play();
		}
		// With a duration of 0.8, both must still be active after 30 frames and settled after 55.
		Frames(30);
		Assert.True(kept.activeSelf && gone.activeSelf);
		Frames(25);
		Assert.False(kept.activeSelf);
		Assert.Contains(kept, Engine.Objects);
		Assert.DoesNotContain(gone, Engine.Objects);
		// Watched again on each enable.
		kept.SetActive(true);
		kept.GetComponent<ParticleSystem>().Play();
		Frames(30);
		Assert.True(kept.activeSelf);
		Frames(25);
		Assert.False(kept.activeSelf);
	}

	[Fact]
	public void ShurikenThreadFix_holds_emission_a_frame_after_each_enable_then_replays()
	{
		var go = new GameObject("Effect");
		var child = new GameObject("Sparks");
		child.transform.SetParent(go.transform);
		var systems = new[] { go.AddComponent<ParticleSystem>(), child.AddComponent<ParticleSystem>() };
		go.AddComponent<CFX_ShurikenThreadFix>();
		for (int run = 0; run < 2; run++)
		{
			// Right after the component is added, and after each re-enable, every system in the
			// hierarchy must be silent; one frame later all of them emit and play.
			Assert.All(systems, s => Assert.False(s.enableEmission || s.isPlaying));
			Engine.Frame();
			Assert.All(systems, s => Assert.True(s.enableEmission && s.isPlaying));
			go.SetActive(false);
			foreach (var s in systems) s.Stop();
			go.SetActive(true);
		}
	}

	[Fact]
	public void RandomDir_sets_each_angle_between_min_and_max_on_awake()
	{
		var go = new GameObject("Random");
		// Inactive while adding, so min and max are assigned before the script's awake runs on
		// activation.
		go.SetActive(false);
		var dir = go.AddComponent<CFX_Demo_RandomDir>();
		dir.min = new Vector3(10, 20, 30);
		dir.max = new Vector3(15, 25, 35);
		go.SetActive(true);
		var e = go.transform.eulerAngles;
		Assert.InRange(e.x, 9.99f, 15.01f);
		Assert.InRange(e.y, 19.99f, 25.01f);
		Assert.InRange(e.z, 29.99f, 35.01f);
	}

	[Fact]
	public void RandomDirectionTranslate_keeps_one_direction_and_drifts_with_gravity()
	{
		var along = new GameObject("Along").AddComponent<CFX_Demo_RandomDirectionTranslate>();
		var falls = new GameObject("Falls").AddComponent<CFX_Demo_RandomDirectionTranslate>();
		falls.axis = Vector3.zero;
		falls.gravity = true;
		Engine.Frame();
		var step = along.transform.position;
		// One frame moves along +z only, by at most 30 times the frame time.
		Assert.True(step.x == 0 && step.y == 0 && step.z > 0 && step.z <= 30 * Time.unscaledDeltaTime + 1e-4f, "first step " + step);
		Frames(9);
		// Ten frames in all give ten equal steps; the falling one, with no axis, should be at
		// gravity times 0.2.
		Near(step * 10, along.transform.position);
		Near(Physics.gravity * 0.2f, falls.transform.position);
	}

	[Fact]
	public void Translate_turns_randomly_about_its_rotation_mask_and_moves_along_its_own_axis()
	{
		var move = new GameObject("Move").AddComponent<CFX_Demo_Translate>();
		move.axis = Vector3.right;
		move.speed = 10;
		Frames(10);
		// After ten frames at speed 10 it must sit 2 units along its own right axis, with x and y
		// angles still zero.
		var e = move.transform.localEulerAngles;
		Assert.True(e.x == 0 && e.y == 0, "angles " + e);
		Near(move.transform.right * 2, move.transform.position);
	}

	[Fact]
	public void RotateCamera_orbits_its_centre_about_world_up_while_rotating()
	{
		var cam = new GameObject("Cam").AddComponent<CFX_Demo_RotateCamera>();
		cam.rotationCenter = new GameObject("Centre").transform;
		cam.rotationCenter.position = new Vector3(1, 2, 0);
		cam.transform.position = new Vector3(11, 2, 0);
		cam.speed = 90;
		Frames(50);
		// Starting 10 units along +x from the centre at (1,2,0), a quarter turn about world up
		// ends at (1,2,-10) with a yaw of 90.
		Near(new Vector3(1, 2, -10), cam.transform.position);
		Assert.Equal(90, cam.transform.eulerAngles.y, 2);
		try
		{
			CFX_Demo_RotateCamera.rotating = false;
			Frames(5);
			Near(new Vector3(1, 2, -10), cam.transform.position);
		}
		finally { CFX_Demo_RotateCamera.rotating = true; }
	}

	[Fact]
	public void InspectorHelp_unlock_menu_clears_locked()
	{
		var help = new GameObject("Help").AddComponent<CFX_InspectorHelp>();
		help.Locked = true;
		// Unlock is private, so it is found by reflection and must carry ContextMenu to show in
		// the inspector's menu.
		var unlock = typeof(CFX_InspectorHelp).GetMethod("Unlock", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.NotNull(unlock.GetCustomAttribute<ContextMenu>());
		unlock.Invoke(help, null);
		Assert.False(help.Locked);
	}
}
