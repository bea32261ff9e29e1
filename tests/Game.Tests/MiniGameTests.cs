/*
 * Plays each mini-game through typed input: mouse presses and drags at screen pixels, direct calls
 * into the mini-game scripts, and waits. It then checks the resources array, the records in
 * PlayerPrefs and which panels show. Resource slot 0 is read as coins throughout, so an expected
 * value is written as the start minus the entry cost plus the reward.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The six mini-games played on typed input.</summary>
public class MiniGameTests
{
	/// <summary>
	/// Presses at the first point, moves through every later point and releases at the last,
	/// waiting 0.05 s after each step so time passes between them; a single point gives a press and
	/// release in place, and an empty array throws at points[0].
	/// </summary>
	static void Drag(params string[] points)
	{
		World.Do("mouse " + points[0] + " down", "wait 0.05");
		foreach (string p in points.Skip(1)) World.Do("mouse " + p, "wait 0.05");
		World.Do("mouse " + points[points.Length - 1] + " up", "wait 0.05");
	}

	[Fact]
	public void Timber_rails_from_starter_over_every_rail_to_finisher_pays_wood_and_sets_the_record()
	{
		Play.SkipTutorial();
		World.Do("call hamburgerManager.uiChange 93", "wait 0.1");
		int coins = World.Game.resources[0], wood = World.Game.resources[1];
		Drag("340 155", "440 155", "540 155", "640 155", "740 155", "840 155", "940 155");
		// The run costs 5 coins, pays 20 and adds 40 wood.
		Assert.Equal(coins - 5 + 20, World.Game.resources[0]);
		Assert.Equal(wood + 40, World.Game.resources[1]);
		Assert.InRange(PlayerPrefs.GetFloat("mini1_rec"), 0.1f, 1f);
		World.NoErrors();
	}

	[Fact]
	public void Timber_rails_off_the_rail_fill_the_fault_bar_and_end_the_try()
	{
		Play.SkipTutorial();
		World.Do("call hamburgerManager.uiChange 93", "wait 0.1");
		// Leaving the rail downward and then pressing and holding keeps the game running while the
		// fault bar rises; 2.5 s later the bar is full, the try has ended and 199 is stored as the
		// record.
		Drag("340 155", "340 255", "440 255");
		World.Do("mouse 440 255 down", "wait 0.1");
		minigames mini = World.Get<minigames>();
		Assert.True(mini.FaultBarValue > 0 && mini.minigameStart);
		World.Do("wait 2.5", "mouse 440 255 up");
		Assert.True(mini.FaultBarValue >= 0.99f && mini.minigameEnd && !mini.minigameStart);
		Assert.Equal(199f, PlayerPrefs.GetFloat("mini1_rec"));
		World.NoErrors();
	}

	[Fact]
	public void The_production_pool_turns_presses_into_chairs_and_coins_after_sixty_seconds()
	{
		Play.SkipTutorial();
		World.Do("call hamburgerManager.uiChange 95", "wait 0.1");
		int coins = World.Game.resources[0], chairs = World.Game.resources[3];
		World.Do("call minigames.M2Start", "wait 0.1");
		for (int i = 0; i < 50; i++) World.Do("call minigames.Mini2Buttons left", "call minigames.Mini2Buttons right");
		Assert.True(World.Shows("panel minigames.btn_harvest3"));
		for (int i = 0; i < 4; i++) World.Do("call minigames.M2getProduct " + i);
		// The 61 s wait passes the sixty-second timer, after which two chairs have arrived and the
		// coins are 20 down and 6 up.
		World.Do("wait 61");
		Assert.True(World.Shows("panel minigames.uiM2Done"));
		Assert.Equal(chairs + 2, World.Game.resources[3]);
		Assert.Equal(coins - 20 + 6, World.Game.resources[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("mini3_rec"));
		// With 19 coins, one below the 20 the game cost, M2Start does not start it.
		Play.SetCoins(19);
		World.Do("call minigames.M2Start");
		Assert.False(World.Get<minigames>().mini2Active);
		World.NoErrors();
	}

	[Fact]
	public void Colour_mixing_scores_a_matched_colour_and_needs_the_dye_gauge()
	{
		Play.SkipTutorial();
		World.Do("call hamburgerManager.uiChange 94", "wait 0.1", "call minigames.activateGoButton");
		Assert.True(World.Shows("panel minigames.notEnoughColor"));
		// The first try shows notEnoughColor; setting minigameTime on factory 3 to 50 lets the
		// second try start, and after the game that value is down to between 25 and 30.
		World.Game.factories[3].uiClass.minigameTime = 50;
		int coins = World.Game.resources[0], dye = World.Game.resources[4];
		World.Do("call minigames.activateGoButton", "wait 1");
		minigames mini = World.Get<minigames>();
		string[] channels = { "r", "g", "b" };
		// The hint labels give how many times to add each of red, green and blue; adding exactly
		// those counts makes the mixed colour equal the target.
		int[] counts = { int.Parse(mini.txt_HintR.text), int.Parse(mini.txt_HintG.text), int.Parse(mini.txt_HintB.text) };
		for (int c = 0; c < 3; c++)
			for (int k = 0; k < counts[c]; k++) World.Do("call minigames.AddColor " + channels[c]);
		Assert.Equal(mini.targetColor, mini.mixedColor);
		World.Do("wait 61");
		Assert.Equal(dye + 2, World.Game.resources[4]);
		Assert.Equal(coins - 30 + 10, World.Game.resources[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("mini2_rec"));
		Assert.InRange(World.Game.factories[3].uiClass.minigameTime, 25f, 30f);
		World.NoErrors();
	}

	[Fact]
	public void The_car_puzzle_stops_a_blocked_car_and_pays_when_the_main_car_is_out()
	{
		Play.SkipTutorial();
		World.Do("call hamburgerManager.uiChange 96", "wait 0.1");
		int coins = World.Game.resources[0];
		World.Do("call minigames.CompileLevels 1", "wait 0.1");
		minigames mini = World.Get<minigames>();
		Transform main = mini.mainCarCTRL;
		Assert.Equal(new Vector3(1, 0.55f, 2.5f), main.localPosition);
		// Dragged back slowly, the car behind the lorry stays put.
		Transform behind = mini.carsSlotList[2].transform;
		Drag(Enumerable.Range(0, 21).Select(k => (840 - 5 * k) + " 110").ToArray());
		Assert.Equal(5f, behind.localPosition.x);
		Drag("440 310", "490 310", "540 310", "590 310", "640 310", "690 310", "740 310");
		// Dragged right, the main car stays at x 2 or less because another car blocks it, until
		// the vertical drag below moves car 1 to z 4.5.
		Assert.True(main.localPosition.x <= 2);
		Drag("690 210", "690 260", "690 310", "690 360", "690 410", "690 460", "690 510");
		Assert.Equal(4.5f, mini.carsSlotList[1].transform.localPosition.z);
		float x = main.localPosition.x;
		// The drag starts where the main car is, taking 100 px per unit from x 340: at x 2 it
		// starts at 540 and the nine points reach 940, by which the car is out at x 5.
		string[] right = Enumerable.Range(0, 9).Select(k => (340 + 100 * x + 50 * k) + " 310").ToArray();
		Drag(right);
		Assert.Equal(5f, main.localPosition.x);
		Assert.Equal(coins - 20 + 40, World.Game.resources[0]);
		Assert.True(PlayerPrefs.HasKey("mini8_rec"));
		Assert.False(mini.mini4Active);
		World.NoErrors();
	}

	[Fact]
	public void Egg_toss_counts_catches_sets_the_record_and_a_fall_costs_a_life()
	{
		Play.SkipTutorial();
		World.Do("call hamburgerManager.uiChange 962", "wait 0.1", "call eggManager.startGame", "wait 1");
		eggManager eggs = World.Get<eggManager>();
		// The egg placed at the start does not count; each catch after it does.
		for (int i = 0; i < 22; i++) World.Do("mouse 640 360 down", "wait 0.1", "mouse 640 360 up", "wait 4.5");
		Assert.Equal("21", eggs.txt_count.text);
		Assert.Equal(21, PlayerPrefs.GetInt("eggRec"));
		Assert.True(World.Shows("panel eggGame.newRec"));
		Assert.Equal(eggs.spr_newEggs[1], eggs.egg.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(eggs.dayNightColor[1], eggs.backs[0].GetComponent<SpriteRenderer>().color);
		// A short shot drops between two baskets.
		eggs.force = new Vector2(75, 500);
		World.Do("mouse 640 360 down", "wait 0.1", "mouse 640 360 up", "wait 4.5");
		// The short shot costs one of three lives; closeFinish later restores all three and clears
		// the count.
		Assert.Equal(2, eggs.remine);
		Assert.False(World.Shows("panel eggManager.eggs2"));
		for (int i = 0; i < 3; i++) World.Do("mouse 640 360 down", "wait 0.1", "mouse 640 360 up", "wait 4.5");
		Assert.True(World.Shows("panel eggManager.finishScreen"));
		World.Do("call eggManager.closeFinish", "wait 1");
		Assert.Equal((3, "0"), (eggs.remine, eggs.txt_count.text));
		eggs.force = new Vector2(150, 500);
		World.Do("mouse 640 360 down", "wait 0.1", "mouse 640 360 up", "wait 3.5");
		Assert.Equal((3, "1"), (eggs.remine, eggs.txt_count.text));
		World.NoErrors();
	}

	[Fact]
	public void Water_a_pad_moved_under_the_drops_scores_more_than_a_still_one_and_the_record_is_kept()
	{
		Play.SkipTutorial();
		World.Do("call hamburgerManager.uiChange 961", "wait 1.2");
		Assert.False(World.Shows("panel waterManager.finishPanel"));
		// The pad is held at x 540 for 0.8 s and then moved to 1040 for 1.5 s, scoring 3, while
		// after the restart a pad never touched scores 1.
		World.Do("mouse 540 360 down", "wait 0.8", "mouse 1040 360", "wait 1.5", "mouse 1040 360 up");
		Assert.Equal(3, World.Get<padManager>().score);
		Assert.True(World.Shows("panel waterManager.finishPanel"));
		Assert.Equal(3, PlayerPrefs.GetInt("waterRec"));
		World.Restart();
		World.Do("call hamburgerManager.uiChange 961", "wait 3.5");
		Assert.Equal(1, World.Get<padManager>().score);
		Assert.True(World.Shows("panel waterManager.finishPanel"));
		// bestRec still holds 3 after the restart although the second run scored 1.
		Assert.Equal(3, World.Get<waterManager>().bestRec);
		World.NoErrors();
	}
}
