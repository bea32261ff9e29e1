/*
 * Drives gift codes and leaderboards against BacktoryServer, whose rows, users and boards
 * dictionaries the tests seed and read directly. Text goes into input fields with "set
 * InputField.N.text", a uiChange code submits it, and a wait gives the request time before the
 * check. Messages are compared with Fa.faConvert of the expected wording, since the labels hold it
 * converted. World.Restart shows what a fresh start still keeps.
 */
using System.Collections;
using System.Linq;
using Backtory.Core.Public;
using UnityEngine;
using Xunit;

/// <summary>Gift codes and leaderboards through the online server stand-in.</summary>
public class OnlineTests
{
	// A 13-character code whose check characters match: type 25 (5000 coins).
	const string Code5000 = "DU41E303J5240";

	static string Message { get { return World.Get<giftManager>().txt_giftMessage.text; } }

	/// <summary>
	/// Puts the code in input field 2, submits it with giftManager code 3 and waits one second for
	/// the answer.
	/// </summary>
	static void EnterGift(string code)
	{
		World.Do("set InputField.2.text " + code, "call giftManager.uiChange 3", "wait 1");
	}

	[Fact]
	public void A_valid_gift_code_pays_once_and_is_recorded_on_the_server()
	{
		Play.SkipTutorial();
		World.Do("call giftManager.uiChange 1", "wait 0.5");
		Assert.True(World.Shows("panel giftManager.getGiftWindow"));
		int coins = World.Game.resources[0];
		EnterGift(Code5000);
		Assert.Equal(coins + 5000, World.Game.resources[0]);
		Assert.Equal(Fa.faConvert("هدیه دریافت شد"), Message);
		// The server row's data is a newline-separated list of used codes, which now contains this
		// one.
		Assert.Contains(Code5000, ((string)BacktoryServer.rows["gift"][Server.GiftRowId]["data"]).Split('\n'));
		EnterGift(Code5000);
		Assert.Equal(coins + 5000, World.Game.resources[0]);
		Assert.Equal(Fa.faConvert("این کد قبلا استفاده شده"), Message);
		// After a restart the same code is still refused and pays nothing.
		World.Restart();
		World.Do("wait 1", "call giftManager.uiChange 1", "wait 0.5");
		EnterGift(Code5000);
		Assert.Equal(coins + 5000, World.Game.resources[0]);
		Assert.Equal(Fa.faConvert("این کد قبلا استفاده شده"), Message);
		World.NoErrors();
	}

	[Fact]
	public void Gift_codes_are_refused_for_a_wrong_length_or_check_and_without_the_server()
	{
		Play.SkipTutorial();
		World.Do("call giftManager.uiChange 1", "wait 0.5");
		int coins = World.Game.resources[0];
		// One character short of thirteen, then the right length with one character changed; both
		// give the wrong-code message and no coins.
		EnterGift("DU41E303J524");
		Assert.Equal(Fa.faConvert("کد اشتباه است"), Message);
		EnterGift("DU41E303K5240");
		Assert.Equal(Fa.faConvert("کد اشتباه است"), Message);
		Assert.Equal(coins, World.Game.resources[0]);
		// The action runs before the restart, so the game starts with BACKTORY_OFFLINE set, cannot
		// reach the server and never opens the gift window.
		World.Restart(() => System.Environment.SetEnvironmentVariable("BACKTORY_OFFLINE", "1"));
		World.Do("wait 1", "call giftManager.uiChange 1", "wait 0.5");
		Assert.Equal(Fa.faConvert("ارتباط با سرور برقرار نشد"), Message);
		Assert.False(World.Shows("panel giftManager.getGiftWindow"));
		World.NoErrors();
	}

	[Fact]
	public void A_new_player_registers_signs_in_sends_the_score_and_sees_the_table_and_rank()
	{
		Play.SkipTutorial();
		// An extra account with a board score of 2000 is seeded; the rows listed later still show
		// only three names.
		BacktoryServer.users["ghost"] = new BacktoryServer.Account { Username = "ghost" };
		BacktoryServer.boards["5a4e9d93e4b0463d1a70c7db"].Scores["ghost"] = 2000;
		World.Do("call leaderManager.uiChange 1", "wait 0.1");
		Assert.True(World.Shows("panel leaderManager.uiProfile"));
		World.Do("call leaderManager.picAvatar 4", "set InputField.0.text nima", "call leaderManager.ChangeName",
			"set InputField.1.text nima@example.com", "call leaderManager.ChangeMail", "call leaderManager.uiChange 2", "wait 3");
		// The stored password differs from the mail typed in.
		Assert.NotEqual("nima@example.com", BacktoryServer.users["nima"].Password);
		Assert.True(World.Shows("panel leaderManager.uiLeader") && World.Shows("panel leaderManager.table"));
		leaderSlot[] rows = Object.FindObjectsOfType<leaderSlot>();
		Assert.Equal(new[] { "darya", "kaveh", "nima" }.Select(System.Collections.Fa.faConvert), rows.Select(r => r.profileName.text));
		Assert.Equal("1500", rows[0].profileXp.text);
		Assert.Equal(new Color(1, 0, 0, 1), rows[0].bg.color);
		// The score sent to this board is the player's level progress, while the board opened with
		// code 6 takes the coin count.
		Assert.Equal(World.Game.levelprogress, BacktoryServer.boards["5a4e9d93e4b0463d1a70c7db"].Scores["nima"]);
		Assert.True(World.Shows("text leaderManager.board_profile_rank: 4 : ") && !World.Get<leaderManager>().wait.activeSelf);
		World.Do("call leaderManager.uiChange 6", "wait 3");
		Assert.Equal(World.Game.resources[0], BacktoryServer.boards["5a4e8febe4b050a851c7a679"].Scores["nima"]);
		Assert.Equal("nima", Object.FindObjectsOfType<leaderSlot>()[0].profileName.text);
		// One water game gives a score of 1 on the third board; codes 7 and 8 then show it with
		// three rows and the fourth title.
		World.Do("call hamburgerManager.uiChange 961", "wait 3.5", "call camManager.switchMiniGame 5", "call leaderManager.uiChange 7", "wait 3", "call leaderManager.uiChange 8", "wait 3");
		Assert.Equal(1, BacktoryServer.boards["5a548be4e4b0463d1a70c82a"].Scores["nima"]);
		Assert.Equal(3, Object.FindObjectsOfType<leaderSlot>().Length);
		Assert.True(World.Shows("panel leaderManager.Tittle4") && !World.Shows("panel leaderManager.Tittle1"));
		World.Restart();
		World.Do("wait 1", "call leaderManager.uiChange 1", "wait 3");
		Assert.True(World.Shows("panel leaderManager.table") && World.Shows("text leaderManager.board_profile_rank: 4 : "));
		World.NoErrors();
	}

	[Fact]
	public void A_taken_name_shows_the_error_and_avatar_codes_are_the_cheats()
	{
		Play.SkipTutorial();
		World.Do("call leaderManager.uiChange 1", "wait 0.1", "call leaderManager.picAvatar 105", "set InputField.0.text darya",
			"call leaderManager.ChangeName", "call leaderManager.uiChange 2", "wait 1");
		Assert.True(World.Shows("panel leaderManager.error_profile_filter"));
		Assert.False(PlayerPrefs.HasKey("regMainUser"));
		World.Do("wait 3");
		Assert.False(World.Shows("panel leaderManager.error_profile_filter"));
		int coins = World.Game.resources[0];
		// This avatar sequence pays 5000 coins and sets the cheat flag; the shorter sequence after
		// it pays nothing more.
		foreach (int avatar in new[] { 101, 1, 1, 2, 2, 3, 3, 106 }) World.Do("call leaderManager.picAvatar " + avatar);
		Assert.Equal(coins + 5000, World.Game.resources[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("cheat"));
		foreach (int avatar in new[] { 1, 1, 2, 101, 106 }) World.Do("call leaderManager.picAvatar " + avatar);
		Assert.Equal(coins + 5000, World.Game.resources[0]);
		World.NoErrors();
	}
}
