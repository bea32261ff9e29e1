/*
 * The game's online server as the game expects it, given to the Backtory stand-in at its first
 * start (later starts read what it kept): the gift account and its row of used codes, the four
 * leaderboards and the events that feed them, and a few players already on the boards.
 */
using System.Collections.Generic;
using Backtory.Core.Public;

public static class Server
{
	public const string GiftRowId = "59a13025e31ebb0001ff38fb";

	public static void Setup()
	{
		if (BacktoryServer.Start()) return;
		BacktoryServer.AddUser("gifter", "YOUR_PASSWORD");
		BacktoryServer.PutRow("gift", GiftRowId, new Dictionary<string, object> { { "data", "" } });
		BacktoryServer.AddBoard("5a4e9d93e4b0463d1a70c7db", "refresh_xp", "xp");
		BacktoryServer.AddBoard("5a4e8febe4b050a851c7a679", "refresh_coin", "coin");
		BacktoryServer.AddBoard("5a548be4e4b0463d1a70c82a", "refresh_water", "water");
		BacktoryServer.AddBoard("5aa39262e4b0463d1a70ccac", "refresh_egg", "egg");
		Player("darya", "3", 1500, 4000, 12, 30);
		Player("kaveh", "105", 900, 12000, 25, 8);
		BacktoryServer.Save();
	}

	static void Player(string name, string avatar, int xp, int coin, int water, int egg)
	{
		BacktoryServer.users[name] = new BacktoryServer.Account { Username = name, Password = name + "@example.com", FirstName = name, LastName = avatar };
		BacktoryServer.boards["5a4e9d93e4b0463d1a70c7db"].Scores[name] = xp;
		BacktoryServer.boards["5a4e8febe4b050a851c7a679"].Scores[name] = coin;
		BacktoryServer.boards["5a548be4e4b0463d1a70c82a"].Scores[name] = water;
		BacktoryServer.boards["5aa39262e4b0463d1a70ccac"].Scores[name] = egg;
	}
}
