/*
 * Checks the worker life cycle. Hiring charges for the offers and the insurance and sends a
 * walking worker to a work point. Limits refuse extra hires, the list and detail panels mirror the
 * worker, and the camera follows it. Moving, changing insurance, dismissal, paid rest and
 * retirement each change the counts, coins and scene objects as the assertions show. Each test
 * skips the tutorial, hires through Play.Hire, reads state from World.Game and waits enough game
 * seconds for walking and timers.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Hiring, the workers list and detail, moving, insurance, dismissal, rest, retirement.</summary>
public class WorkerTests
{
	[Fact]
	public void Hiring_pays_for_offers_and_insurance_and_the_worker_walks_to_a_work_point_and_works()
	{
		Play.SkipTutorial();
		int coins = World.Game.resources[0];
		Play.Hire(1, 2);
		gameManager game = World.Game;
		// The offers cost 40, and workshop 1 with insurance 2 costs 170 more.
		Assert.Equal(coins - 40 - 170, game.resources[0]);
		worker hired = Assert.Single(game.lst_worker);
		// Hiring updates the workshop count, levelprogress and the saved workersList, and the
		// workshop is not stopped.
		Assert.Equal(1, game.factoryWorkerCount[1]);
		Assert.Equal(2, game.levelprogress);
		Assert.Single(PlayerPrefsX.GetStringArray("workersList"));
		Assert.False(game.factories[1].uiClass.stop);
		// Twelve seconds is enough for the walk: the worker stands within 0.25 of its machine-1
		// work point, in the work state, with workState between 1 and 4.
		World.Do("wait 12");
		Assert.Equal(1, hired.workPoint.machinID);
		Assert.True(Vector3.Distance(hired.transform.position, hired.workPoint.pos) < 0.25f);
		Assert.Equal(worker.stateEnum.work, hired.state);
		Assert.InRange(hired.anim.GetInteger("workState"), 1, 4);
		World.NoErrors();
	}

	[Fact]
	public void Hiring_is_refused_without_coins_at_the_worker_limit_and_before_the_previous_workshop_produced()
	{
		Play.SkipTutorial();
		Play.Hire(1, 1);
		// A second hire into workshop 1 shows the limit warning instead of the insurance choice,
		// and no one is added.
		World.Do("call hamburgerManager.uiChange 3", "call hamburgerManager.uiChange 4", "call offerSlotManager.OnClick", "call gameManager.chooseWorkshop 1");
		Assert.True(World.Shows("panel hamburgerManager.workerLimitWarning"));
		Assert.False(World.Shows("panel hamburgerManager.chooseInsure"));
		Assert.Single(World.Game.lst_worker);
		// Workshop 2 is refused with uiSoonHire because workshop 1 has produced nothing yet.
		World.Do("call hamburgerManager.uiChange 45", "call hamburgerManager.uiChange 4", "call offerSlotManager.OnClick", "call gameManager.chooseWorkshop 2");
		Assert.True(World.Shows("panel hamburgerManager.uiSoonHire"));
		int coins = World.Game.resources[0];
		World.Do("call hamburgerManager.showPupupOffer True True 0 36 25 1", "call gameManager.chooseWorkshop 3");
		// Workshop 3 is refused until factories[2] has a product; once totalProduct is 1, the same
		// choice goes through.
		World.Game.factories[2].uiClass.totalProduct = 1;
		World.Do("call gameManager.chooseWorkshop 3", "call gameManager.chooseInsure 1", "call hamburgerManager.uiChange 6");
		// The net change across the popup and this hire is +2000 - 150.
		Assert.Equal(coins + 2000 - 150, World.Game.resources[0]);
		// With 30 coins, below the 40 the offers cost, opening them shows uiNotEnoughCoin and
		// leaves the coins unchanged.
		Play.SetCoins(30);
		World.Do("call hamburgerManager.uiChange 85", "call hamburgerManager.uiChange 4");
		Assert.True(World.Shows("panel hamburgerManager.uiNotEnoughCoin"));
		Assert.Equal(30, World.Game.resources[0]);
		World.NoErrors();
	}

	[Fact]
	public void The_list_shows_every_worker_and_the_detail_follows_the_worker_until_closed()
	{
		Play.SkipTutorial();
		Play.Hire(1, 2);
		World.Do("call camManager.factoryChange 1", "wait 12");
		worker hired = World.Game.lst_worker[0];
		// A healthRate of 40 fills the slot's health bar to 0.4.
		hired.healthRate = 40;
		World.Do("call hamburgerManager.uiChange 2");
		Assert.Equal(0.4f, World.Ham.slotsCTRL[0].healthBar.fillAmount, 3);
		// The shown name is the converted family name plus the converted first name, taken from
		// the female list when isMan is false.
		string name = Fa.faConvert(World.Game.family[hired.familyID]) + " " + Fa.faConvert(World.Game.male_name[hired.nameID]);
		if (!hired.isMan) name = Fa.faConvert(World.Game.family[hired.familyID]) + " " + Fa.faConvert(World.Game.female_name[hired.nameID]);
		Assert.True(World.Shows("text workerSlot.Name: " + name));
		// OnClick opens the detail popup with the same name, payment 30, the insurance label, the
		// first rest button disabled and the camera following the worker.
		World.Do("call workerSlotManager.OnClick", "wait 0.1");
		Assert.True(World.Shows("panel hamburgerManager.workerPupup"));
		workerSlotManager detail = World.Ham.workerPupup.GetComponent<workerSlotManager>();
		Assert.Equal(name, detail.Name.text);
		Assert.Equal("30", detail.payment.text);
		Assert.Equal(Fa.faConvert("بیمه عمر"), detail.insName.text);
		Assert.True(World.Shows("disabled button workerPupup.btn_rests0"));
		Assert.Equal(hired.transform, World.Get<camManager>().folowTarget);
		// hideBigSlot closes the popup and clears folowTarget.
		World.Do("call workerSlotManager.hideBigSlot");
		Assert.False(World.Shows("panel hamburgerManager.workerPupup"));
		Assert.Null(World.Get<camManager>().folowTarget);
		World.Do("wait 1");
		// Tapping the worker itself opens the popup again.
		Finger.Tap(hired.transform.position + new Vector3(0, 0.3f, 0));
		Assert.True(World.Shows("panel hamburgerManager.workerPupup"));
		World.NoErrors();
	}

	[Fact]
	public void A_worker_moves_to_another_workshop_and_the_counts_follow_but_not_while_resting()
	{
		Play.SkipTutorial();
		Play.Hire(1, 1);
		gameManager game = World.Game;
		// One product in workshop 1 lets workshop 2 be chosen.
		game.factories[1].uiClass.totalProduct = 1;
		World.Do("wait 12", "call hamburgerManager.uiChange 2", "call workerSlotManager.OnClick", "call workerSlotManager.OnChangeJob");
		Assert.True(World.Shows("panel hamburgerManager.chooseNewWorkshop"));
		// After changeJob 2 and twenty seconds of walking, the worker belongs to furniture: the
		// counts go from (1, 0) to (0, 1), it joins WF and it stands at a machine-2 work point.
		World.Do("call hamburgerManager.changeJob 2", "wait 20");
		worker moved = game.lst_worker[0];
		Assert.Equal(enumClass.workingEnum.furniture, moved.workshop);
		Assert.Equal((0, 1), (game.factoryWorkerCount[1], game.factoryWorkerCount[2]));
		Assert.Contains(moved, game.factories[2].uiClass.WF);
		Assert.Equal(2, moved.workPoint.machinID);
		Assert.True(Vector3.Distance(moved.transform.position, moved.workPoint.pos) < 0.25f);
		// A resting worker can't change job, so changeJob 1 leaves it in furniture.
		moved.state = worker.stateEnum.rest;
		World.Do("call hamburgerManager.changeJob 1");
		Assert.Equal(enumClass.workingEnum.furniture, moved.workshop);
		World.NoErrors();
	}

	[Fact]
	public void Changing_insurance_costs_twenty_a_step()
	{
		Play.SkipTutorial();
		Play.Hire(1, 1);
		World.Do("wait 1", "call hamburgerManager.uiChange 2", "call workerSlotManager.OnClick", "call workerSlotManager.OnChangeInsure");
		Assert.True(World.Shows("panel hamburgerManager.chooseNewInsure"));
		int coins = World.Game.resources[0];
		// Going from insurance 1 to 4 is three steps at 20 coins each, 60 in all, and the worker
		// ends with full insurance; the panel closes.
		World.Do("call hamburgerManager.changeInsure 4");
		Assert.Equal(worker.insureEnum.full, World.Game.lst_worker[0].insure);
		Assert.Equal(coins - 60, World.Game.resources[0]);
		Assert.False(World.Shows("panel hamburgerManager.chooseNewInsure"));
		World.NoErrors();
	}

	[Fact]
	public void Dismissing_removes_the_worker_slows_the_workshop_and_saves()
	{
		Play.SkipTutorial();
		Play.Hire(1, 2);
		World.Do("wait 3", "call hamburgerManager.uiChange 2", "call workerSlotManager.OnClick", "call workerSlotManager.OnFired");
		Assert.True(World.Shows("panel hamburgerManager.uiFireWorkerAlarm"));
		// The remaining duration is read before dismissal so it can be compared afterwards.
		float duration = World.Game.factories[1].uiClass.durationToEnd;
		// uiChange 86 confirms the dismissal: the worker and its scene object are gone, the count
		// is 0, the workshop stops, and durationToEnd grows by at least 10, with 0.2 allowed for
		// the time that passes.
		World.Do("call hamburgerManager.uiChange 86", "wait 0.1");
		Assert.Empty(World.Game.lst_worker);
		Assert.Empty(Object.FindObjectsOfType<worker>());
		Assert.Equal(0, World.Game.factoryWorkerCount[1]);
		Assert.True(World.Game.factories[1].uiClass.durationToEnd >= duration + 10 - 0.2f);
		Assert.True(World.Game.factories[1].uiClass.stop);
		Assert.False(World.Shows("panel hamburgerManager.workerPupup"));
		// After a restart the list is still empty, so the dismissal was saved.
		World.Restart();
		World.Do("wait 0.5");
		Assert.Empty(World.Game.lst_worker);
		World.NoErrors();
	}

	[Fact]
	public void A_tired_worker_rests_sixty_seconds_on_a_rest_point_and_comes_back_restored()
	{
		Play.SkipTutorial();
		Play.Hire(1, 1);
		World.Do("wait 12");
		worker tired = World.Game.lst_worker[0];
		// Both rates are set to 40 so the worker can be sent to rest.
		tired.mentalRate = 40;
		tired.healthRate = 40;
		int coins = World.Game.resources[0];
		// onRest 1 asks for confirmation. sendTorest then costs 40 coins, and after 3 seconds the
		// worker sits on the rest point with restID 1 while the camera is in view 9.
		World.Do("call hamburgerManager.uiChange 2", "call workerSlotManager.OnClick", "call workerSlotManager.onRest 1");
		Assert.True(World.Shows("panel hamburgerManager.uiConfirmRest"));
		World.Do("call hamburgerManager.sendTorest", "wait 3");
		Assert.Equal(coins - 40, World.Game.resources[0]);
		restPoint place = Object.FindObjectsOfType<restPoint>().First(r => r.workerClass == tired);
		Assert.Equal(1, place.restID);
		Assert.Equal(place.transform.position, tired.transform.position);
		Assert.Equal(9, World.Get<camManager>().viewid);
		// Sixty-three seconds covers the rest: both rates are back to 100, RestId is 0, the point
		// is free and the worker is back on its work point.
		World.Do("wait 63");
		Assert.Equal((100, 100, 0), (tired.mentalRate, tired.healthRate, tired.RestId));
		Assert.Null(place.workerClass);
		Assert.Equal(tired.workPoint.transform.position, tired.transform.position);
		World.NoErrors();
	}

	[Fact]
	public void Rest_is_refused_at_full_mental_without_coins_and_in_the_wrong_room()
	{
		Play.SkipTutorial();
		Play.Hire(1, 1);
		World.Do("wait 3", "call hamburgerManager.uiChange 2", "call workerSlotManager.OnClick", "call workerSlotManager.onRest 1");
		// A new worker's mental rate is full, so rest is refused with uiNotEnoughMental.
		Assert.True(World.Shows("panel hamburgerManager.uiNotEnoughMental"));
		worker w = World.Game.lst_worker[0];
		// At 50 mental, onRest 2 after uiChange 69 doesn't reach the confirmation panel.
		w.mentalRate = 50;
		World.Do("call hamburgerManager.uiChange 69", "call workerSlotManager.onRest 2");
		Assert.False(World.Shows("panel hamburgerManager.uiConfirmRest"));
		// Thirty-nine coins is one below the 40 a rest cost, so onRest 3 shows uiNotEnoughCoin.
		Play.SetCoins(39);
		World.Do("call workerSlotManager.onRest 3");
		Assert.True(World.Shows("panel hamburgerManager.uiNotEnoughCoin"));
		Assert.False(World.Shows("panel hamburgerManager.uiConfirmRest"));
		World.NoErrors();
	}

	[Fact]
	public void A_worker_past_grade_three_retires_with_fireworks_and_leaves()
	{
		Play.SkipTutorial();
		Play.Hire(1, 1);
		World.Do("call camManager.factoryChange 1", "wait 12");
		worker old = World.Game.lst_worker[0];
		// With grade 3, level 99 and durationToEnd at zero, the retirement panel is shown after
		// half a second and uiChange 17.
		old.grade = 3;
		old.level = 99;
		World.Game.factories[1].uiClass.durationToEnd = 0;
		World.Do("wait 0.5", "call hamburgerManager.uiChange 17");
		Assert.True(World.Shows("panel hamburgerManager.uiRetire"));
		// uiChange 49 spawns fireworks(Clone), and six seconds later the worker has left both the
		// list and the scene.
		World.Do("call hamburgerManager.uiChange 49", "wait 1");
		Assert.Contains(Object.FindObjectsOfType<CFX_ShurikenThreadFix>(), f => f.name == "fireworks(Clone)");
		World.Do("wait 6");
		Assert.Empty(World.Game.lst_worker);
		Assert.Empty(Object.FindObjectsOfType<worker>());
		World.NoErrors();
	}
}
