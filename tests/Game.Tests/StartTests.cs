/*
 * Checks start-up and persistence. The first run enters the tutorial with its starting coins, and
 * quitting or pausing writes PlayerPrefs that the next start reads back. The new-game command
 * wipes the saves by way of a separate scene. Camera views, the machine panel and the menus react
 * to taps, drags, scroll, pinch, keys and uiChange codes. Each test builds a game with
 * World.NewGame or Play.SkipTutorial, simulates a later launch from the same prefs file with
 * World.Restart, and finishes with World.NoErrors.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, saving, the new-game reset, views, the machine panel, menus.</summary>
public class StartTests
{
	[Fact]
	public void First_start_marks_the_tutorial_grants_the_coins_saves_and_the_menu_starts_the_tutorial()
	{
		World.NewGame();
		World.Do("wait 0.5");
		gameManager game = World.Game;
		Assert.True(game.isTut);
		// The first start grants 91 on top of 999999999, and the sum, 1000000090, still fits in an
		// int.
		Assert.Equal(91 + 999999999, game.resources[0]);
		// Half a second in, the "pro" and "shop" keys already exist and the unableToSave object is
		// inactive.
		Assert.True(PlayerPrefs.HasKey("pro") && PlayerPrefs.HasKey("shop"));
		Assert.False(game.unableToSave.activeSelf);
		Assert.True(World.Shows("panel hamburgerManager.uiStart"));
		// uiChange 25 from the start menu starts the tutorial and hides the menu.
		World.Do("call hamburgerManager.uiChange 25", "wait 0.1");
		Assert.True(World.Get<tutorialManager>().Active);
		Assert.False(World.Shows("panel hamburgerManager.uiStart"));
		Assert.True(World.Shows("panel tutorialManager.tuts0"));
		World.NoErrors();
	}

	[Fact]
	public void Quitting_saves_and_the_next_start_restores_coins_factories_workers_shop_and_tasks()
	{
		Play.SkipTutorial();
		Play.Hire(1, 2);
		World.Do("wait 8");
		gameManager game = World.Game;
		worker hired = game.lst_worker[0];
		// The level, product total, workshop level and task flag are changed directly on the
		// objects, and saveTasks(false) writes the task flags.
		hired.level = 7;
		game.factories[1].uiClass.totalProduct = 12;
		game.factories[1].uiClass.level = 3;
		game._freeTasks[1].isdone[2] = true;
		game.saveTasks(false);
		// A truck purchase is confirmed so that its remaining time is saved as well.
		World.Do("call hamburgerManager.uiChange 40", "call shopSlotManager.Onbuy 1", "call hamburgerManager.uiChange 58");
		int coins = game.resources[0];
		int name = hired.nameID, family = hired.familyID;
		// 30 seconds away from the game.
		World.Restart(() => PlayerPrefs.SetString("sysString", DateTime.Now.AddSeconds(-30).ToBinary().ToString()));
		World.Do("wait 0.5");
		game = World.Game;
		Assert.False(game.isTut);
		Assert.Equal(coins, game.resources[0]);
		Assert.Equal(12, game.factories[1].uiClass.totalProduct);
		// Restoring workshop level 3 also brings back its reward of 55 and duration of 280.
		Assert.Equal((3, 55, 280), (game.factories[1].uiClass.level, game.factories[1].uiClass.defaultReward, game.factories[1].uiClass.defaultDuration));
		Assert.False(game.factories[1].uiClass.stop);
		worker back = Assert.Single(game.lst_worker);
		// A worker hired with insurance 2 comes back as insureEnum.life, with the same name,
		// family and level 7, standing on its work point.
		Assert.Equal((name, family, worker.insureEnum.life, 7), (back.nameID, back.familyID, back.insure, back.level));
		Assert.Equal(back.workPoint.transform.position, back.transform.position);
		// The total in the count text is one less than the number of working points in the scene.
		Assert.Equal("1/" + (UnityEngine.Object.FindObjectsOfType<workingPoint>().Length - 1), game.uiWorkerCount.text);
		// The truck's remaining time is 59 minus the 30 seconds away; the range 27 to 30 allows a
		// second either side.
		Assert.InRange(World.Get<shopSlotManager>().buyDuration, 59 - 31 - 1, 59 - 29);
		Assert.True(game._freeTasks[1].isdone[2]);
		// A save whose coin array is empty starts from the fixed amount, and coins still change.
		World.Restart(() => PlayerPrefsX.SetIntArray("res", new int[0]));
		// After the empty coin array, uiChange 3 and 4 cost the offers' 40 (per Play.Hire) and
		// leave 999999999 - 40, so coins are still spent normally.
		World.Do("wait 0.5", "call hamburgerManager.uiChange 3", "call hamburgerManager.uiChange 4");
		Assert.Equal(999999999 - 40, World.Game.resources[0]);
		World.NoErrors();
	}

	[Fact]
	public void Pausing_after_four_seconds_saves_and_coming_back_reloads_the_factories()
	{
		Play.SkipTutorial();
		Play.Hire(1, 1);
		// With the two seconds SkipTutorial waits, the game has now run past four seconds, so
		// "pause" saves.
		World.Do("wait 3");
		machinManager m = World.Game.factories[1];
		m.uiClass.totalProduct = 7;
		World.Do("pause");
		// pro[0] holds the product total of factories[1], and after coming back the total is still
		// 7 with no duplicate worker.
		Assert.Equal(7, PlayerPrefsX.GetIntArray("pro")[0]);
		Assert.Equal(7, m.uiClass.totalProduct);
		Assert.Single(World.Game.lst_worker);
		World.NoErrors();
	}

	[Fact]
	public void New_game_wipes_the_saves_and_goes_through_the_newgame_scene_back_to_sn1()
	{
		Play.SkipTutorial();
		// uiChange 28 asks for confirmation, and uiChange 30 loads the "newgame" scene, which has
		// set resetAll to 0.
		World.Do("call hamburgerManager.uiChange 28");
		Assert.True(World.Shows("panel hamburgerManager.uiNewgame"));
		World.Do("call hamburgerManager.uiChange 30", "wait 0.1");
		Assert.Equal("newgame", Engine.sceneName);
		Assert.Equal(0, PlayerPrefs.GetInt("resetAll"));
		// A second later the game is back in sn1 and, with the saves wiped, starts in the tutorial
		// again.
		World.Do("wait 1");
		Assert.Equal("sn1", Engine.sceneName);
		World.Do("wait 0.1");
		Assert.True(World.Game.isTut);
		World.NoErrors();
	}

	[Fact]
	public void Views_lock_by_level_pan_zoom_tap_by_tag_and_escape_back()
	{
		Play.SkipTutorial();
		camManager cam = World.Get<camManager>();
		// View 9 is locked at this level: the camera stays at view 0 and the lock panel asks for
		// level 10.
		World.Do("call camManager.factoryChange 9");
		Assert.Equal(0, cam.viewid);
		Assert.True(World.Shows("panel hamburgerManager.uiLevelLock"));
		Assert.True(World.Shows("text hamburgerManager.uiLevelUnlockNeed: 10"));
		// After closing with 77, clicking lock 2 shows that lock's requirement, 15.
		World.Do("call hamburgerManager.uiChange 77", "call lockManager.2.OnLcick");
		Assert.True(World.Shows("text hamburgerManager.uiLevelUnlockNeed: 15"));

		// The 1.5-second wait lets the camera reach view 2, where the city object is hidden.
		World.Do("call hamburgerManager.uiChange 77", "call camManager.factoryChange 2", "wait 1.5");
		Assert.Equal(2, cam.viewid);
		Assert.False(World.Shows("panel camManager.cityObj"));
		float x = cam.goCameraRoot.transform.position.x;
		// Dragging 100 pixels left moves the camera root 0.8 units right, which is 0.008 units per
		// pixel in the opposite direction.
		World.Do("mouse 640 500 down", "wait 0.1", "mouse 540 500", "wait 0.1", "mouse 540 500 up", "wait 0.1");
		Assert.Equal(x + 0.8f, cam.goCameraRoot.transform.position.x, 2);
		float zoom = cam.zoomCurrent;
		// One scroll step raises zoomCurrent by more than 1 within a second.
		World.Do("scroll 1", "wait 1");
		Assert.True(cam.zoomCurrent > zoom + 1);
		// A double tap moves the camera to camLimitMinFactory[2].y + 6 and sets the zoom to -10,
		// and a pinch of 80 then brings it above -9.
		World.Do("mouse 1000 700 down", "wait 0.05", "mouse 1000 700 up", "wait 0.05", "mouse 1000 700 down", "wait 0.05", "mouse 1000 700 up", "wait 1");
		Assert.Equal(cam.camLimitMinFactory[2].y + 6, cam.goCameraRoot.transform.position.y, 1);
		Assert.Equal(-10f, cam.zoomCurrent, 0);
		World.Do("pinch 80", "wait 1");
		Assert.True(cam.zoomCurrent > -9);

		// Escape returns to view 0 with the camera at height 25.
		World.Do("key Escape", "wait 0.5");
		Assert.Equal(0, cam.viewid);
		Assert.Equal(25f, cam.goCameraRoot.transform.position.y, 1);
		// In view 0, a tap at (200, 360) opens the shop resource panel.
		World.Do("mouse 200 360 down", "wait 0.1", "mouse 200 360 up", "wait 0.1");
		Assert.True(World.Shows("panel hamburgerManager.uiShopResource"));
		// After uiChange 50, a centre tap makes the scene's Machin the selected one in
		// camManager.MachinSelected.
		World.Do("call hamburgerManager.uiChange 50", "wait 0.5", "mouse 640 360 down", "wait 0.1", "mouse 640 360 up", "wait 0.1");
		Assert.Equal(World.Get<Machin>(), camManager.MachinSelected);
		// A second Escape returns to the start menu.
		World.Do("key Escape", "wait 0.1");
		Assert.True(World.Shows("panel hamburgerManager.uiStart"));
		World.NoErrors();
	}

	[Fact]
	public void A_tap_on_a_machine_opens_its_panel_and_a_second_tap_closes_it()
	{
		Play.SkipTutorial();
		Play.Hire(1, 1);
		// In view 1, a tap at (640, 300) opens the machine panel with level 1, "1/5", resource 20
		// and the time left.
		World.Do("call camManager.factoryChange 1", "wait 1.5", "mouse 640 300 down", "wait 0.1", "mouse 640 300 up", "wait 0.1");
		Assert.True(World.Shows("panel hamburgerManager.uiMachin"));
		Assert.True(World.Shows("text hamburgerManager.uiMachin_level: 1"));
		Assert.True(World.Shows("text hamburgerManager.uiMachin_ui1: 1/5"));
		Assert.True(World.Shows("text hamburgerManager.uiMachinResource: 20"));
		// Commands.Screen returns all the visible text, so Assert.Matches can check the time-left
		// format of one digit, a colon and two digits.
		Assert.Matches("text hamburgerManager.uiMachin_timeLeft: [0-9]:[0-9][0-9]", Commands.Screen());
		// Tapping the same spot again closes the panel.
		World.Do("mouse 640 300 down", "wait 0.1", "mouse 640 300 up", "wait 0.1");
		Assert.False(World.Shows("panel hamburgerManager.uiMachin"));
		World.NoErrors();
	}

	[Fact]
	public void Menus_open_and_close_their_panels_mute_is_saved_and_the_device_is_asked()
	{
		Play.SkipTutorial();
		World.Do("call hamburgerManager.uiChange 24");
		Assert.True(World.Shows("panel hamburgerManager.uiStart"));
		int mute = PlayerPrefs.GetInt("mute");
		// uiChange 70 changes the saved mute value, and AudioListener.volume cast to int equals
		// the new value.
		World.Do("call hamburgerManager.uiChange 70");
		Assert.NotEqual(mute, PlayerPrefs.GetInt("mute"));
		Assert.Equal(PlayerPrefs.GetInt("mute"), (int)AudioListener.volume);
		// Pressing 82 twice reaches the help2 page, and the later codes bring back help1 and swap
		// the help panel for the about panel.
		World.Do("call hamburgerManager.uiChange 80", "call hamburgerManager.uiChange 82", "call hamburgerManager.uiChange 82");
		Assert.Equal("help2", World.Ham.uiHelpImg.sprite.name);
		World.Do("call hamburgerManager.uiChange 83", "call hamburgerManager.uiChange 81", "call hamburgerManager.uiChange 97");
		Assert.Equal("help1", World.Ham.uiHelpImg.sprite.name);
		Assert.True(World.Shows("panel hamburgerManager.uiAbout") && !World.Shows("panel hamburgerManager.uiHelp"));
		World.Do("call hamburgerManager.uiChange 98", "call hamburgerManager.uiChange 61", "call hamburgerManager.uiChange 63", "call hamburgerManager.uiChange 65");
		Assert.True(World.Shows("panel hamburgerManager.uiShopDone") && World.Shows("text hamburgerManager.txtResources0: 40"));
		// These codes reach the device layer: an open-url request, a startActivity call and the
		// intro movie played with CancelOnInput.
		World.Do("call hamburgerManager.uiChange 1001", "call hamburgerManager.uiChange 76", "call hamburgerManager.uiChange 299", "call hamburgerManager.uiChange 90");
		Assert.Contains("[open url] https://telegram.me/sample_channel/", Device.shown);
		Assert.Contains(Device.shown, s => s.Contains("startActivity"));
		Assert.Contains("[movie] intro.mp4 (CancelOnInput)", Device.shown);
		int coins = World.Game.resources[0];
		// Eleven cheat calls add 1000 coins in total.
		for (int i = 0; i < 11; i++) World.Do("call hamburgerManager.cheat 1");
		Assert.Equal(coins + 1000, World.Game.resources[0]);
		// uiChange 99 asks the engine to quit.
		World.Do("call hamburgerManager.uiChange 99");
		Assert.True(Engine.quitRequested);
		World.NoErrors();
	}
}
