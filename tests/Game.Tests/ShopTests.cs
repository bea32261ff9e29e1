/*
 * Checks the resource shop through the game's typed commands. A bought load costs its coins when
 * the purchase is confirmed and arrives by a truck about sixty seconds later, and it can be picked
 * up only in view 8. Selling removes stock at once and pays when the truck returns. Specials are
 * gated by level and kept after a restart, and the tutorial counter runs to its end. Each test
 * starts a fresh game through World or Play, advances time only with "wait" commands, and ends
 * with World.NoErrors, so an exception thrown inside a game callback fails the test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Buying and selling by truck, the specials, the tutorial.</summary>
public class ShopTests
{
	[Fact]
	public void A_bought_load_arrives_by_truck_and_is_picked_in_view_eight()
	{
		Play.SkipTutorial();
		World.Do("wait 20", "call hamburgerManager.uiChange 40");
		Assert.True(World.Shows("panel hamburgerManager.uiShopResource"));
		Assert.Equal(new[] { "20", "50", "100" }, World.Get<shopSlotManager>().txt_slots_count.Select(t => t.text));
		int coins = World.Game.resources[0], wood = World.Game.resources[1];
		// An Onbuy that is never confirmed, followed by switching to view 8, starts no truck, so
		// the picker stays hidden.
		World.Do("call shopSlotManager.Onbuy 2", "call hamburgerManager.uiChange 50", "call camManager.factoryChange 8", "wait 0.1");
		Assert.False(World.Shows("panel shopSlotManager.ShopPicker"));
		World.Do("call hamburgerManager.uiChange 40", "call shopSlotManager.Onbuy 2");
		// The second Onbuy, made from the reopened shop, reaches the confirmation panel, and the
		// uiChange calls that follow go through it.
		Assert.True(World.Shows("panel hamburgerManager.uiConfirmShop"));
		World.Do("call hamburgerManager.uiChange 58", "call hamburgerManager.uiChange 50", "call camManager.factoryChange 8");
		// Payment happens at confirmation: 70 coins leave now, while the 50 wood come only with
		// the truck.
		Assert.Equal(coins - 70, World.Game.resources[0]);
		Assert.Equal(wood, World.Game.resources[1]);
		// Nothing shows after 58 seconds and the picker is up by 60, so the truck takes close to a
		// minute.
		World.Do("wait 58");
		Assert.False(World.Shows("panel shopSlotManager.ShopPicker"));
		World.Do("wait 2");
		Assert.True(World.Shows("panel shopSlotManager.ShopPicker"));
		// finishBuy collects the load, adds 50 wood and hides the picker.
		World.Do("call shopSlotManager.finishBuy");
		Assert.Equal(wood + 50, World.Game.resources[1]);
		Assert.False(World.Shows("panel shopSlotManager.ShopPicker"));
		// The restart reads the saved prefs again, and the wood is still 50 higher, so the
		// collected load was saved.
		World.Restart();
		World.Do("wait 0.5");
		Assert.Equal(wood + 50, World.Game.resources[1]);
		World.NoErrors();
	}

	[Fact]
	public void Away_from_view_eight_the_truck_horns_once_and_a_purchase_is_refused_without_coins()
	{
		Play.SkipTutorial();
		// The purchase is confirmed, but the view is never switched to 8.
		World.Do("wait 20", "call hamburgerManager.uiChange 40", "call shopSlotManager.Onbuy 1", "call hamburgerManager.uiChange 58", "call hamburgerManager.uiChange 50");
		hamburgerManager ham = World.Ham;
		World.Do("wait 60");
		// After the truck's time outside view 8, the last sound played is sfx[9] and no picker
		// opens.
		Assert.Equal(ham.sfx[9], ham.player.lastPlayed);
		Assert.False(World.Shows("panel shopSlotManager.ShopPicker"));
		// SetCoins keeps secureC in step with the coins. Fifty coins is below the 70 this slot
		// cost in the first test, so Onbuy 2 shows uiNotEnoughCoin instead of the confirmation.
		Play.SetCoins(50);
		World.Do("call camManager.factoryChange 8", "call shopSlotManager.finishBuy", "wait 0.1", "call hamburgerManager.uiChange 40", "call shopSlotManager.Onbuy 2");
		Assert.True(World.Shows("panel hamburgerManager.uiNotEnoughCoin"));
		Assert.False(World.Shows("panel hamburgerManager.uiConfirmShop"));
		World.NoErrors();
	}

	[Fact]
	public void Sold_stock_leaves_at_once_and_the_coins_come_when_the_truck_is_back()
	{
		Play.SkipTutorial();
		// Seven units of resource 2 are put in stock to sell.
		World.Game.resources[2] = 7;
		// Two steps of +5 would ask for 10, but the count is capped at the stock and shows 7/7.
		World.Do("wait 20", "call hamburgerManager.uiChange 42", "call shopSlotManager.sellcount 5", "call shopSlotManager.sellcount 5");
		Assert.True(World.Shows("text hamburgerManager.uiSellCount: 7/7"));
		// Taking 2 from 7 leaves 5 units, priced 25, which is 5 coins a unit.
		World.Do("call shopSlotManager.sellcount -2");
		Assert.True(World.Shows("text hamburgerManager.uiSellPrice: 25"));
		World.Do("call shopSlotManager.Onsell", "call hamburgerManager.uiChange 44");
		// The five units leave stock at once (7 - 5 = 2). The coins wait for the truck: unchanged
		// at 58 s and +25 at 60 s.
		Assert.Equal(2, World.Game.resources[2]);
		int coins = World.Game.resources[0];
		World.Do("wait 58");
		Assert.Equal(coins, World.Game.resources[0]);
		World.Do("wait 2");
		Assert.Equal(coins + 25, World.Game.resources[0]);
		World.NoErrors();
	}

	[Fact]
	public void Specials_open_by_level_cost_their_price_are_kept_and_express_trucks_come_in_five_seconds()
	{
		Play.SkipTutorial();
		// Level and secureL are set together, the way SetCoins sets coins together with secureC.
		World.Game.level = 10;
		World.Game.secureL = 50;
		World.Do("call hamburgerManager.uiChange 780");
		// At level 10 the first two special buttons are enabled and the third stays disabled.
		Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => World.Shows("disabled button hamburgerManager.btnBuySpecials" + i)));
		int coins = World.Game.resources[0];
		// The express-truck special is bought for 5000 coins, and its flag turns on.
		World.Do("call hamburgerManager.uiChange 782", "call hamburgerManager.uiChange 791");
		Assert.True(World.Game.haveTransferExpress);
		Assert.Equal(coins - 5000, World.Game.resources[0]);
		// With 4000 coins the other special is refused: its flag stays false and uiNotEnoughCoin
		// shows.
		Play.SetCoins(4000);
		World.Do("call hamburgerManager.uiChange 780", "call hamburgerManager.uiChange 781", "call hamburgerManager.uiChange 791");
		Assert.False(World.Game.haveAutoFireOff);
		Assert.True(World.Shows("panel hamburgerManager.uiNotEnoughCoin"));
		// After the restart the express flag is read back and its tick panel shows.
		World.Restart();
		World.Do("wait 20", "call hamburgerManager.uiChange 780");
		Assert.True(World.Game.haveTransferExpress && World.Shows("panel hamburgerManager.spacialTiks1"));
		// With the express truck, a purchase confirmed in view 8 brings the picker within 5.5
		// seconds instead of sixty.
		World.Do("call hamburgerManager.uiChange 78", "call hamburgerManager.uiChange 40", "call shopSlotManager.Onbuy 1", "call hamburgerManager.uiChange 58", "call hamburgerManager.uiChange 50", "call camManager.factoryChange 8", "wait 5.5");
		Assert.True(World.Shows("panel shopSlotManager.ShopPicker"));
		World.NoErrors();
	}

	[Fact]
	public void The_tutorial_runs_from_the_menu_through_each_step_to_its_end()
	{
		World.NewGame();
		tutorialManager tut = World.Get<tutorialManager>();
		// HideList[6] is kept so the end of the test can check that the tutorial shows it again.
		GameObject hidden = tut.HideList[6];
		// A null entry in HideList must not make the tutorial throw, and the NoErrors call at the
		// end covers this.
		tut.HideList[3] = null;
		World.Do("wait 1", "call hamburgerManager.uiChange 25", "wait 0.1");
		Assert.True(World.Shows("panel tutorialManager.tuts0"));
		// A 1.5-second hold at the screen centre moves the counter from 0 to 1.
		World.Do("mouse 640 360 down", "wait 1.5", "mouse 640 360 up", "wait 3");
		Assert.Equal(1, tut.tutState);
		World.Do("call camManager.factoryChange 1", "wait 3");
		Assert.Equal(2, tut.tutState);
		// Three quick taps at the lower left move the counter from 2 to 3.
		for (int i = 0; i < 3; i++) World.Do("mouse 100 700 down", "wait 0.05", "mouse 100 700 up", "wait 0.05");
		World.Do("wait 3");
		Assert.Equal(3, tut.tutState);
		World.Do("call hamburgerManager.uiChange 3", "call hamburgerManager.uiChange 4", "call offerSlotManager.OnClick", "wait 1");
		Assert.Equal(4, tut.tutState);
		World.Do("call gameManager.chooseWorkshop 1", "wait 1");
		Assert.Equal(5, tut.tutState);
		// Choosing insurance and hiring moves the counter from 5 straight to 7.
		World.Do("call gameManager.chooseInsure 1", "call hamburgerManager.uiChange 6", "wait 1");
		Assert.Equal(7, tut.tutState);
		World.Do("wait 15");
		// Finger.Tap turns the worker's position, raised 0.3 units, into screen pixels and taps
		// there.
		Finger.Tap(World.Game.lst_worker[0].transform.position + new Vector3(0, 0.3f, 0));
		World.Do("wait 3.5");
		Assert.Equal(8, tut.tutState);
		World.Do("call hamburgerManager.uiChange 2", "wait 2");
		// Opening the workers list jumps the counter from 8 to 14.
		Assert.Equal(14, tut.tutState);
		Finger.Tap(World.Game.factories[1].transform.position);
		World.Do("wait 2");
		Assert.Equal(15, tut.tutState);
		// uiChange 60 is pressed at most four times and the loop stops once the counter reaches
		// 20, so it never overshoots.
		for (int i = 0; i < 4 && tut.tutState < 20; i++) World.Do("call hamburgerManager.uiChange 60", "wait 0.1");
		Assert.Equal(20, tut.tutState);
		World.Do("call hamburgerManager.uiChange 60", "wait 0.1", "call hamburgerManager.uiChange 17", "wait 2");
		Assert.Equal(21, tut.tutState);
		// A purchase confirmed in the shop moves the counter to 22.
		World.Do("wait 20", "call hamburgerManager.uiChange 40", "call shopSlotManager.Onbuy 1", "call hamburgerManager.uiChange 58", "wait 2");
		Assert.Equal(22, tut.tutState);
		World.Do("call hamburgerManager.uiChange 60", "wait 0.1", "call hamburgerManager.uiChange 60", "wait 0.1");
		// At the end the tutorial is off and inactive, the hidden object is back, coins are
		// 999999999, resetAll is 1 and one worker is saved.
		Assert.False(World.Game.isTut);
		Assert.False(tut.Active);
		Assert.True(hidden.activeSelf);
		Assert.Equal(999999999, World.Game.resources[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("resetAll"));
		Assert.Single(PlayerPrefsX.GetStringArray("workersList"));
		World.NoErrors();
	}
}
