/*
 * Each test starts a game and drives it with World.Do text commands, where "call" runs a game
 * method and "wait" advances time. It then reads component fields and animator parameters
 * directly. Start-up work only shows after a first wait. World.NoErrors at the end fails a run
 * that logged an error even when every value matched.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The store, push, the character helpers and the effects, in the scene.</summary>
public class HelperTests
{
	[Fact]
	public void The_store_starts_with_the_games_assets()
	{
		World.NewGame();
		// Clearing the assets after NewGame and before the first wait means the assertions pass
		// only if code run during that wait fills them again.
		SoomlaStore.assets = null;
		World.Do("wait 0.1");
		Assert.IsType<Soomla.Store.Example.ExampleAssets>(SoomlaStore.assets);
		Assert.Equal(new[] { "currency_coin" }, SoomlaStore.assets.GetCurrencies().Select(c => c.ItemId));
		Assert.Equal(6, SoomlaStore.assets.GetCurrencyPacks().Length);
		Assert.Equal(new[] { "gas_fuel", "no_ads" }, SoomlaStore.assets.GetGoods().Select(g => g.ItemId));
	}

	[Fact]
	public void Push_starts_with_the_app_id_and_its_handler()
	{
		World.NewGame();
		World.Do("wait 0.1");
		Assert.True(OneSignal.initialized);
		Assert.Equal("YOUR_ONESIGNAL_APP_ID", OneSignal.appId);
		Assert.NotNull(OneSignal.openedHandler);
	}

	[Fact]
	public void Character_helpers_set_their_animator_parameters_scroll_sort_face_the_camera_and_follow_the_mesh()
	{
		Play.SkipTutorial();
		World.Do("call club_ctrl.boxing", "call club_ctrl.athletDamble", "call hospital_ctrl.serom", "call hospital_ctrl.walkDr", "call ashpaz_ctrl.walk");
		Assert.Equal((5, 3), (World.Get<club_ctrl>().anim.GetInteger("animState"), World.Get<club_ctrl>().anim.GetInteger("state")));
		Assert.True(World.Get<hospital_ctrl>().anim.GetBool("serom") && World.Get<hospital_ctrl>().anim.GetBool("walk"));
		Assert.True(World.Get<ashpaz_ctrl>().anim.GetBool("walk"));
		World.Do("call ashpaz_ctrl.clean");
		Assert.False(World.Get<ashpaz_ctrl>().anim.GetBool("walk"));

		dyeParticle_ctrl dye = World.Get<dyeParticle_ctrl>();
		// After the chair comes and stops and emission stops, the rail's texture offset is (1, 1)
		// and the particle system no longer plays; StartEmmit turns it back on.
		World.Do("call dyeParticle_ctrl.comeChair", "wait 2", "call dyeParticle_ctrl.stopChair", "call dyeParticle_ctrl.StopEmitt", "wait 1");
		Assert.Equal(new Vector2(1, 1), dye.mat_dye_rail.GetTextureOffset("_MainTex"));
		Assert.False(dye.partSystem.isPlaying);
		World.Do("call dyeParticle_ctrl.StartEmmit");
		Assert.True(dye.partSystem.isPlaying);

		renque order = World.Get<renque>();
		Assert.Equal((1, 2, 3), (order.lArm.sortingOrder, order.body.sortingOrder, order.rArm.sortingOrder));
		Assert.Equal(0.5f + 0.25f, World.Get<getPoint>().part.localPosition.y, 4);

		Play.Hire(1, 1);
		World.Do("wait 0.1");
		// The billboard is checked against the camera's rotation only after the wait has passed.
		Assert.Equal(Camera.main.transform.rotation, World.Get<uiBillboard>().transform.rotation);
		World.Do("call hamburgerManager.uiChange 95", "wait 0.1");
		Assert.Equal(0f, World.Get<miniWorker>().anim.GetFloat("speed"));
		World.NoErrors();
	}

	[Fact]
	public void Effects_fix_emission_a_frame_later_fly_rotate_orbit_and_go_when_their_particles_die()
	{
		Play.SkipTutorial();
		Transform gear = World.Get<CFX_AutoRotate>().transform;
		Transform orbit = World.Get<CFX_Demo_RotateCamera>().transform;
		Vector3 centre = World.Get<CFX_Demo_RotateCamera>().rotationCenter.position;
		Vector3 before = orbit.position;
		float angle = gear.localEulerAngles.z;
		GameObject fireworks = Object.Instantiate(World.Ham.fireworksObj, new Vector3(100, 2, 0), Quaternion.identity);
		ParticleSystem spark = fireworks.GetComponentsInChildren<ParticleSystem>()[0];
		// Emission is off right after Instantiate and on after the 0.05 s wait, so it is switched
		// on after creation rather than at it.
		Assert.False(spark.enableEmission);
		World.Do("wait 0.05");
		Assert.True(spark.enableEmission && spark.isPlaying);
		float y = spark.transform.position.y;
		World.Do("wait 0.95");
		// One second has passed since the angle was read, so the gear has turned 90 degrees; the
		// modulo keeps the expected value in the 0 to 360 range of localEulerAngles, so a start of
		// 300 expects 30.
		Assert.Equal((angle + 90) % 360, gear.localEulerAngles.z, 1);
		Assert.Equal(Vector3.Distance(before, centre), Vector3.Distance(orbit.position, centre), 2);
		Assert.NotEqual(before, orbit.position);
		Assert.True(spark.transform.position.y < y);
		World.Do("wait 3");
		// A destroyed UnityEngine.Object converts to false, so this checks the spark is gone; its
		// parent object goes a moment later.
		Assert.False(spark);
		World.Do("wait 0.1");
		Assert.False(fireworks);

		World.Do("call hamburgerManager.uiChange 961", "wait 2.7");
		// After view 961 opens, three splash clones are active at 2.7 s and the same three are
		// inactive three seconds later, counted over Engine.objects.
		Assert.Equal(3, Engine.objects.Count(g => g.name == "splash(Clone)" && g.activeSelf));
		World.Do("wait 3");
		Assert.Equal(3, Engine.objects.Count(g => g.name == "splash(Clone)" && !g.activeSelf));
		World.NoErrors();
	}
}
