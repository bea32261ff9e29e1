/*
 * Checks a workshop's production cycle and the events around it by hiring a worker, forcing states
 * through fields and pressing hamburgerManager buttons by their numeric uiChange codes. A cycle is
 * ended at once by setting durationToEnd to 0 and waiting briefly. Resource slots are read by
 * index, with 0 as coins and slot 2 taking workshop 1's output. Results are read from the
 * gameManager, the workshop's uiClass, worker states, visible panels and PlayerPrefs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Production and picking, rush, fire, factory insurance, tasks, XP, daily pay.</summary>
public class ProductionTests
{
	/// <summary>
	/// Skips the tutorial, hires a worker into workshop 1, turns the camera to that workshop and
	/// waits 12 s so its cycle is running before the test touches it.
	/// </summary>
	static machinManager Workshop1WithWorker()
	{
		Play.SkipTutorial();
		Play.Hire(1, 1);
		World.Do("call camManager.factoryChange 1", "wait 12");
		return World.Game.factories[1];
	}

	static void OpenMachinePanel()
	{
		// Clicks near the screen centre after a second, where the workshop view is expected to
		// show the machine, to open its panel.
		World.Do("wait 1", "mouse 640 300 down", "wait 0.1", "mouse 640 300 up", "wait 0.1");
	}

	[Fact]
	public void A_finished_cycle_shows_the_picker_and_picking_pays_then_the_next_cycle_runs_until_resources_run_short()
	{
		machinManager m = Workshop1WithWorker();
		gameManager game = World.Game;
		Assert.True(m.uiClass.durationToEnd > 200);
		m.uiClass.durationToEnd = 0;
		World.Do("wait 0.5");
		Assert.True(World.Shows("panel factory1.ProductPicker"));
		int coins = game.resources[0], xp = game.levelprogress;
		// Code 17 picks the product: 50 coins, 5 XP, one worker level and slot 2 at 20, after
		// which the next cycle has already started.
		World.Do("call hamburgerManager.uiChange 17");
		Assert.Equal(coins + 50, game.resources[0]);
		Assert.Equal(1, m.uiClass.totalProduct);
		Assert.Equal(xp + 5, game.levelprogress);
		Assert.Equal(1, game.lst_worker[0].level);
		Assert.Equal(20, game.resources[2]);
		Assert.Equal((0, 60), (game.resources[1], game.resources[21]));
		Assert.False(m.uiClass.stop);
		Assert.True(m.uiClass.durationToEnd > 200);

		m.uiClass.durationToEnd = 0;
		// With 99 products already, this pick makes 100, which raises the workshop to level 2 with
		// a 280 s cycle, shows the level-up panel and stops the machine; 2 s later the worker is
		// idle.
		m.uiClass.totalProduct = 99;
		World.Do("wait 0.5", "call hamburgerManager.uiChange 17", "wait 0.1");
		Assert.Equal((2, 280), (m.uiClass.level, m.uiClass.defaultDuration));
		Assert.True(World.Shows("panel hamburgerManager.uiLevelUp"));
		Assert.True(m.uiClass.stop);
		World.Do("wait 2");
		Assert.Equal(worker.stateEnum.idle, game.lst_worker[0].state);
		World.NoErrors();
	}

	[Fact]
	public void A_pick_raises_a_worker_grade_at_level_one_hundred_and_starts_the_next_workshop_waiting_for_its_resource()
	{
		machinManager m = Workshop1WithWorker();
		gameManager game = World.Game;
		m.uiClass.totalProduct = 1;
		// Slot 2 is emptied so workshop 2, hired next, stays stopped for want of its resource.
		game.resources[2] = 0;
		Play.Hire(2, 1);
		machinManager next = game.factories[2];
		Assert.True(next.uiClass.stop);
		worker w = game.lst_worker[0];
		w.level = 99;
		m.uiClass.durationToEnd = 0;
		int xp = game.levelprogress;
		// The pick takes the worker from level 99 past 100, so the level goes back to 0 with grade
		// 1 and 100 XP is added to the pick's 5; the output it puts in slot 2 starts workshop 2,
		// which leaves that slot at 0.
		World.Do("wait 0.5", "call hamburgerManager.uiChange 17");
		Assert.Equal((0, 1, worker.stateEnum.happy), (w.level, w.grade, w.state));
		Assert.Equal(xp + 100 + 5, game.levelprogress);
		Assert.False(next.uiClass.stop);
		Assert.Equal(0, game.resources[2]);
		// Workshop 5 takes its first resource from slot 4.
		machinManager fifth = game.factories[5];
		fifth.uiClass.isLocked = false;
		(game.resources[4], game.resources[5]) = (20, 0);
		Play.Hire(5, 1);
		Assert.False(fifth.uiClass.stop);
		Assert.Equal((0, 0), (game.resources[4], game.resources[5]));
		World.NoErrors();
	}

	[Fact]
	public void Away_from_its_view_a_finished_workshop_lights_its_city_button_and_the_autopicker_picks_by_itself()
	{
		machinManager m = Workshop1WithWorker();
		World.Do("call camManager.factoryChange 0");
		m.uiClass.durationToEnd = 0;
		World.Do("wait 0.5");
		// Away from the workshop's view, the finished cycle lights its city button instead and
		// nothing is picked.
		Assert.True(World.Shows("panel factory1.cityButtonLight"));
		Assert.Equal(0, m.uiClass.totalProduct);
		m.uiClass.cityButtonLight.SetActive(false);
		World.Game.level = 25;
		World.Game.secureL = 125;
		Play.SetCoins(30000);
		// With the level, secure level and coins set above, these three codes go through, and
		// within 2 s the cycle is picked without a click and the light is off.
		World.Do("call hamburgerManager.uiChange 780", "call hamburgerManager.uiChange 783", "call hamburgerManager.uiChange 791", "wait 2");
		Assert.Equal(1, m.uiClass.totalProduct);
		Assert.False(World.Shows("panel factory1.cityButtonLight"));
		World.NoErrors();
	}

	[Fact]
	public void A_rush_costs_twenty_and_quarters_the_cycle()
	{
		machinManager m = Workshop1WithWorker();
		OpenMachinePanel();
		World.Do("call hamburgerManager.uiChange 18");
		Assert.True(World.Shows("panel hamburgerManager.rushPupup"));
		Assert.Matches("text hamburgerManager.txt_rushRisk: %[2-7][0-9]", Commands.Screen());
		m.uiClass.maximumRisk = 75;
		float duration = m.uiClass.durationToEnd;
		int coins = World.Game.resources[0], xp = World.Game.levelprogress;
		// Code 19 confirms the rush: 20 coins, plus 20 XP, and a quarter of the time left, so 400
		// s left becomes 100.
		World.Do("call hamburgerManager.uiChange 19");
		Assert.True(m.uiClass.isRush);
		Assert.Equal(duration / 4, m.uiClass.durationToEnd, 1);
		Assert.Equal((coins - 20, xp + 20, 1), (World.Game.resources[0], World.Game.levelprogress, m.uiClass.rushCount));
		Assert.True(m.uiClass.rushObj.activeSelf);
		World.NoErrors();
	}

	[Fact]
	public void A_fire_sounds_the_alarm_scares_the_workers_and_the_fireman_puts_it_out_then_the_damage_is_paid()
	{
		machinManager m = Workshop1WithWorker();
		OpenMachinePanel();
		gameManager game = World.Game;
		// One scare point, and the worker on a work point other than the first.
		game.lst_worker[0].scarePoints.RemoveRange(1, 3);
		// Sixteen seconds lets the worker leave the first work point before code 21 starts the
		// fire.
		World.Do("wait 16");
		Assert.NotEqual(0, game.lst_worker[0].currentPoint);
		World.Do("call hamburgerManager.uiChange 21");
		Assert.True(m.uiClass.isFire);
		Assert.True(game.fireAlarmPlayer.isPlaying);
		Assert.Equal(worker.stateEnum.scare, game.lst_worker[0].state);
		Assert.Equal(3, GameObject.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "flame(Clone)"));
		World.Do("wait 4.5");
		Assert.True(World.Shows("panel hamburgerManager.alarmLightButton"));
		// The worker has run to a scare point of machine 1 and stands within half a unit of it.
		Assert.Contains(game.totalscarePoints, p => p.machinID == 1 && Vector3.Distance(p.transform.position, game.lst_worker[0].transform.position) < 0.5f);
		// Code 22 sends the fireman; forty seconds later the flames, the fireman and the alarm are
		// gone and the extinguisher is back.
		World.Do("call hamburgerManager.uiChange 22", "wait 1");
		fireMan man = m.uiClass.fireExtinguisher.myFireman;
		Assert.True(man.gameObject.activeSelf);
		World.Do("wait 40");
		Assert.Equal(0, GameObject.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "flame(Clone)"));
		Assert.False(m.uiClass.isFire);
		Assert.False(man.gameObject.activeSelf);
		Assert.True(m.uiClass.fireExtinguisher.gameObject.activeSelf);
		Assert.False(World.Shows("panel hamburgerManager.alarmLight"));
		Assert.True(World.Shows("panel hamburgerManager.uiFireResult"));
		int coins = game.resources[0];
		// Code 54 pays the 100 coins of damage and counts one fire put out.
		World.Do("call hamburgerManager.uiChange 54");
		Assert.Equal(coins - 100, game.resources[0]);
		Assert.Equal(1, m.uiClass.fireOffCount);
		World.NoErrors();
	}

	[Fact]
	public void With_auto_fire_off_a_fire_ends_by_itself_and_a_drill_starts_the_alarm()
	{
		machinManager m = Workshop1WithWorker();
		World.Game.haveAutoFireOff = true;
		OpenMachinePanel();
		// With haveAutoFireOff the fire started by code 21 is out within 20 s, with no alarm and
		// no result panel; changeUI 1 then starts the drill.
		World.Do("call hamburgerManager.uiChange 21", "wait 20");
		Assert.False(m.uiClass.isFire);
		Assert.False(World.Shows("panel hamburgerManager.alarmLight"));
		Assert.False(World.Shows("panel hamburgerManager.uiFireResult"));
		Assert.Equal(0, GameObject.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "flame(Clone)"));
		World.Do("call gameManager.changeUI 1");
		Assert.True(World.Game.FireAlarm);
		Assert.True(World.Shows("panel gameManager.Fires"));
		World.NoErrors();
	}

	[Fact]
	public void Insuring_a_factory_costs_twenty_completes_its_task_and_the_reward_is_paid_and_listed()
	{
		machinManager m = Workshop1WithWorker();
		OpenMachinePanel();
		World.Do("call hamburgerManager.uiChange 51");
		Assert.True(World.Shows("panel hamburgerManager.uiShopInsure"));
		int coins = World.Game.resources[0];
		World.Do("call hamburgerManager.uiChange 52");
		// Code 52 buys insurance index 1 for 20 coins, and the task it completes is entry 8 of
		// free task list 1.
		Assert.Equal((1, coins - 20), (m.uiClass.insureIndex, World.Game.resources[0]));
		World.Do("wait 1.5");
		Assert.True(World.Shows("panel hamburgerManager.uiTaskDone"));
		Assert.True(World.Shows("text hamburgerManager.uiTaskDone_title: " + System.Collections.Fa.faConvert("بیمه کارگاه")));
		Assert.True(World.Game._freeTasks[1].isdone[8]);
		World.Do("call hamburgerManager.uiChange 74");
		Assert.Equal(coins - 20 + 30, World.Game.resources[0]);
		// Task 8 of list 1 is saved at index 30 + 8 of the tsk1 bool array; code 11 then lists 14
		// task rows with only row 8 ticked.
		Assert.True(PlayerPrefsX.GetBoolArray("tsk1")[30 + 8]);
		World.Do("call hamburgerManager.uiChange 11", "wait 0.1");
		taskSlotManager[] rows = GameObject.FindObjectsOfType<taskSlotManager>().Where(t => t.name == "taskMiniSlot(Clone)").ToArray();
		Assert.Equal(14, rows.Length);
		Assert.True(rows[8].tik[0].activeSelf && !rows[7].tik[0].activeSelf);
		World.NoErrors();
	}

	[Fact]
	public void XP_fills_the_bar_and_a_level_up_unlocks_and_shows_whats_new()
	{
		Play.SkipTutorial();
		World.Ham.addXP(300);
		// Level 1 needs 600 XP, so 300 fills half the bar and another 300 reaches level 2 with
		// progress 0.
		Assert.Equal(0.5f, World.Game.uiLevelProgress.fillAmount, 3);
		World.Ham.addXP(300);
		Assert.Equal((2, 0), (World.Game.level, World.Game.levelprogress));
		Assert.True(World.Shows("panel hamburgerManager.uiNextxpLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("workerLl1"));
		World.Do("wait 11");
		Assert.True(World.Shows("panel hamburgerManager.whatsnew_egg"));
		World.Do("call hamburgerManager.uiChange 104");
		Assert.False(World.Shows("panel hamburgerManager.whatsnew_egg"));
		Assert.True(PlayerPrefs.HasKey("whatsnew_egg"));
		// Each call adds 300 plus 300 per current level, the 600 that level 1 needed; nine calls
		// take the game from level 2 to 11, where the first lock is gone and the second still
		// shows.
		for (int i = 0; i < 9; i++) World.Ham.addXP(300 + World.Game.level * 300);
		World.Do("wait 3");
		Assert.Equal(11, World.Game.level);
		Assert.False(World.Game.locksList[0].activeSelf);
		Assert.True(World.Game.locksList[1].activeSelf);
		World.NoErrors();
	}

	[Fact]
	public void A_new_day_pays_the_wages_and_brings_eighty_coins_and_twenty_wood()
	{
		Play.SkipTutorial();
		Play.Hire(1, 2);
		// The stored day is set to yesterday, or to day 2 when today is day 1, so it differs from
		// today when the restarted game reads it.
		World.Restart(() => PlayerPrefs.SetInt("dayOfyear", DateTime.Now.DayOfYear == 1 ? 2 : DateTime.Now.DayOfYear - 1));
		World.Do("wait 1");
		int coins = World.Game.resources[0], wood = World.Game.resources[1];
		World.Do("call hamburgerManager.uiChange 25", "wait 0.1");
		Assert.True(World.Shows("panel hamburgerManager.uiDayChange"));
		// Wages of 31 are shown and taken, set against the new day's 80 coins and 20 wood.
		Assert.True(World.Shows("text hamburgerManager.dayChangePayment: -31"));
		Assert.Equal((coins - 31 + 80, wood + 20), (World.Game.resources[0], World.Game.resources[1]));
		World.Do("call hamburgerManager.uiChange 57", "wait 1");
		Assert.False(World.Shows("panel hamburgerManager.uiDayChange"));
		// A second restart on the same day pays nothing more, so the wood stays 20 up.
		World.Restart();
		World.Do("wait 1");
		Assert.Equal(wood + 20, World.Game.resources[1]);
		World.NoErrors();
	}
}
