/*
 * Stand-in for the Backtory SDK and its server (the game's online server and sign-in, which cannot
 * be had). BacktoryServer is a plain in-memory server doing the real work: users registered (409 for
 * a taken user name), sign-in only for a registered name and password (401 otherwise), rows saved
 * and read by id, game events feeding the leaderboards that the server's setup links to that event
 * and field, top players by descending score and the caller's rank. Answers arrive on the next
 * frame, as a network answer would. Like a server it keeps its data from one start to the next, in
 * the file that BACKTORY_FILE names (default backtory.json beside the PlayerPrefs file); the host
 * gives the server's setup when there is none yet. BACKTORY_OFFLINE=1 at start makes every call
 * fail as an unreachable server does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Backtory.Core.Public
{
	public interface IBacktoryResponse
	{
		bool Successful { get; }
		int Code { get; }
		string Message { get; }
	}

	public interface IBacktoryResponse<T> : IBacktoryResponse
	{
		T Body { get; }
	}

	internal class Response<T> : IBacktoryResponse<T>
	{
		public bool Successful { get { return Code >= 200 && Code < 300; } }
		public int Code { get; set; }
		public string Message { get; set; }
		public T Body { get; set; }
	}

	public static class BacktoryServer
	{
		public class Account { public string Username, Password, FirstName, LastName, Email; }
		public class Board { public string Id, EventName, FieldName; public Dictionary<string, int> Scores = new Dictionary<string, int>(); }

		public static bool online = true;
		public static readonly Dictionary<string, Account> users = new Dictionary<string, Account>();
		public static readonly Dictionary<string, Dictionary<string, Dictionary<string, object>>> rows = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
		public static readonly Dictionary<string, Board> boards = new Dictionary<string, Board>();
		public static string currentUser;
		static int nextId = 1;

		class State
		{
			public Dictionary<string, Account> users;
			public Dictionary<string, Dictionary<string, Dictionary<string, object>>> rows;
			public Dictionary<string, Board> boards;
			public int nextId;
		}
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("BACKTORY_FILE") ?? Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)), "backtory.json"); }
		}

		/// <summary>The server's start: reads the data it kept; false when it has none yet.</summary>
		public static bool Start()
		{
			online = Environment.GetEnvironmentVariable("BACKTORY_OFFLINE") != "1";
			users.Clear();
			rows.Clear();
			boards.Clear();
			currentUser = null;
			if (!File.Exists(FilePath)) return false;
			State kept = JsonSerializer.Deserialize<State>(File.ReadAllText(FilePath), options);
			foreach (var u in kept.users) users[u.Key] = u.Value;
			foreach (var b in kept.boards) boards[b.Key] = b.Value;
			foreach (var table in kept.rows)
				foreach (var row in table.Value) PutRow(table.Key, row.Key, row.Value.ToDictionary(f => f.Key, f => (object)f.Value.ToString()));
			nextId = kept.nextId;
			return true;
		}

		/// <summary>Writes the server's data to its file, after each change.</summary>
		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(new State { users = users, rows = rows, boards = boards, nextId = nextId }, options));
		}

		public static void AddUser(string username, string password)
		{
			users[username] = new Account { Username = username, Password = password, FirstName = username, LastName = "" };
		}

		public static void PutRow(string className, string id, Dictionary<string, object> fields)
		{
			if (!rows.ContainsKey(className)) rows[className] = new Dictionary<string, Dictionary<string, object>>();
			rows[className][id] = new Dictionary<string, object>(fields);
		}

		public static void AddBoard(string id, string eventName, string fieldName)
		{
			boards[id] = new Board { Id = id, EventName = eventName, FieldName = fieldName };
		}

		internal static string NewId() { return (nextId++).ToString("x24"); }

		/// <summary>Works out the answer now (or 0, no server), and hands it over on the next frame.</summary>
		internal static void Answer<T>(Func<Response<T>> work, Action<Response<T>> callback)
		{
			Response<T> r = online ? work() : new Response<T> { Code = 0, Message = "no connection to the server" };
			Engine.LaterFrame(() => callback(r));
		}

		internal static Response<T> Fail<T>(int code, string message) { return new Response<T> { Code = code, Message = message }; }
	}

	public class BacktoryUser
	{
		public string FirstName, LastName, Username, Email, Password, PhoneNumber;

		public void RegisterInBackground(Action<IBacktoryResponse<BacktoryUser>> callback)
		{
			BacktoryServer.Answer<BacktoryUser>(() =>
			{
				if (string.IsNullOrEmpty(Username) || BacktoryServer.users.ContainsKey(Username))
					return BacktoryServer.Fail<BacktoryUser>(409, "a user with this username already exists");
				BacktoryServer.users[Username] = new BacktoryServer.Account { Username = Username, Password = Password, FirstName = FirstName, LastName = LastName, Email = Email };
				BacktoryServer.Save();
				return new Response<BacktoryUser> { Code = 201, Body = this };
			}, callback);
		}

		public static void LoginInBackground(string username, string password, Action<IBacktoryResponse> callback)
		{
			BacktoryServer.Answer<object>(() =>
			{
				if (username == null || !BacktoryServer.users.TryGetValue(username, out var user) || user.Password != password)
					return BacktoryServer.Fail<object>(401, "wrong user name or password");
				BacktoryServer.currentUser = username;
				return new Response<object> { Code = 200 };
			}, callback);
		}
	}

	public class BacktoryGameEvent
	{
		public class FieldValue
		{
			public string FieldName;
			public int Value;
			public FieldValue(string fieldName, int value) { FieldName = fieldName; Value = value; }
		}

		public string Name;
		public List<FieldValue> FieldsAndValues = new List<FieldValue>();

		public void SendInBackground(Action<IBacktoryResponse> callback)
		{
			BacktoryServer.Answer<object>(() =>
			{
				if (BacktoryServer.currentUser == null) return BacktoryServer.Fail<object>(401, "not signed in");
				foreach (var board in BacktoryServer.boards.Values.Where(b => b.EventName == Name))
					foreach (FieldValue f in FieldsAndValues.Where(f => f.FieldName == board.FieldName))
						board.Scores[BacktoryServer.currentUser] = f.Value;
				BacktoryServer.Save();
				return new Response<object> { Code = 200 };
			}, callback);
		}
	}

	public class BacktoryLeaderBoard
	{
		public class UserBrief { public string UserName, FirstName, LastName; }
		public class UserProfile { public UserBrief UserBriefProfile; public List<int> Scores; }
		public class LeaderBoardResponse { public List<UserProfile> UsersProfile; }
		public class LeaderBoardRank { public int Rank; public List<int> Scores; }

		readonly string id;
		public BacktoryLeaderBoard(string id) { this.id = id; }

		List<KeyValuePair<string, int>> Ordered(BacktoryServer.Board board)
		{
			return board.Scores.OrderByDescending(s => s.Value).ThenBy(s => s.Key, StringComparer.Ordinal).ToList();
		}

		public void GetTopPlayersInBackground(int count, Action<IBacktoryResponse<LeaderBoardResponse>> callback)
		{
			BacktoryServer.Answer<LeaderBoardResponse>(() =>
			{
				if (!BacktoryServer.boards.TryGetValue(id, out var board)) return BacktoryServer.Fail<LeaderBoardResponse>(404, "no such leaderboard");
				var top = Ordered(board).Take(count).Select(s =>
				{
					var user = BacktoryServer.users[s.Key];
					return new UserProfile
					{
						UserBriefProfile = new UserBrief { UserName = user.Username, FirstName = user.FirstName, LastName = user.LastName },
						Scores = new List<int> { s.Value }
					};
				}).ToList();
				return new Response<LeaderBoardResponse> { Code = 200, Body = new LeaderBoardResponse { UsersProfile = top } };
			}, callback);
		}

		public void GetPlayerRankInBackground(Action<IBacktoryResponse<LeaderBoardRank>> callback)
		{
			BacktoryServer.Answer<LeaderBoardRank>(() =>
			{
				if (!BacktoryServer.boards.TryGetValue(id, out var board)) return BacktoryServer.Fail<LeaderBoardRank>(404, "no such leaderboard");
				var ordered = Ordered(board);
				int index = ordered.FindIndex(s => s.Key == BacktoryServer.currentUser);
				if (index < 0) return BacktoryServer.Fail<LeaderBoardRank>(404, "the player has no score");
				return new Response<LeaderBoardRank> { Code = 200, Body = new LeaderBoardRank { Rank = index + 1, Scores = new List<int> { ordered[index].Value } } };
			}, callback);
		}
	}

	public class BacktoryObject
	{
		readonly string className;
		internal string objectId;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public BacktoryObject(string className) { this.className = className; }
		internal BacktoryObject(string className, string id, Dictionary<string, object> stored) : this(className)
		{
			objectId = id;
			foreach (var f in stored) fields[f.Key] = f.Value;
		}

		public object this[string key]
		{
			get { return fields.TryGetValue(key, out object v) ? v : null; }
			set { fields[key] = value; }
		}

		public void SaveInBackground(Action<IBacktoryResponse> callback)
		{
			BacktoryServer.Answer<object>(() =>
			{
				if (BacktoryServer.currentUser == null) return BacktoryServer.Fail<object>(401, "not signed in");
				if (objectId == null) objectId = BacktoryServer.NewId();
				BacktoryServer.PutRow(className, objectId, fields);
				BacktoryServer.Save();
				return new Response<object> { Code = 200 };
			}, callback);
		}
	}

	public class BacktoryQuery
	{
		readonly string className;
		public BacktoryQuery(string className) { this.className = className; }

		public void GetInBackground(string id, Action<IBacktoryResponse<BacktoryObject>> callback)
		{
			BacktoryServer.Answer<BacktoryObject>(() =>
			{
				if (BacktoryServer.currentUser == null) return BacktoryServer.Fail<BacktoryObject>(401, "not signed in");
				if (!BacktoryServer.rows.TryGetValue(className, out var table) || !table.TryGetValue(id, out var stored))
					return BacktoryServer.Fail<BacktoryObject>(404, "no such object");
				return new Response<BacktoryObject> { Code = 200, Body = new BacktoryObject(className, id, stored) };
			}, callback);
		}
	}
}

namespace Backtory
{
	/// <summary>Only the namespace is named by the game.</summary>
	internal static class NamespaceMarker { }
}

namespace Backtory.Core
{
	/// <summary>Only the namespace is named by the game.</summary>
	internal static class NamespaceMarker { }
}

namespace Backtory.Models.Realtime
{
	/// <summary>Only the namespace is named by the game.</summary>
	internal static class NamespaceMarker { }
}
