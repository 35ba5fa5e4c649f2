// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local platform that keeps scores and achievements in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => Active.LoadUsers(userIDs, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IScore
	{
		string userID { get; }
		long value { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	// Keeps the local user's best score per leaderboard and progress per achievement; reports need a signed-in user.
	public class Local : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();
		protected readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		public ILocalUser localUser => user;

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated && (!scores.TryGetValue(board, out long best) || score > best)) scores[board] = score;
			callback?.Invoke(user.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated) achievements[achievementID] = progress;
			callback?.Invoke(user.authenticated);
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) =>
			callback(userIDs.Contains(user.id) ? new IUserProfile[] { user } : new IUserProfile[0]);

		public void ShowAchievementsUI()
		{
			// Writes the list to standard output where Unity would open the platform's
			// achievements UI.
			Console.WriteLine("[Achievements]" + (achievements.Count == 0 ? " none" : ""));
			foreach (var a in achievements) Console.WriteLine("  " + a.Key + ": " + a.Value + "%");
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[Leaderboards]" + (scores.Count == 0 ? " none" : ""));
			foreach (var s in scores) Console.WriteLine("  " + s.Key + ": " + user.userName + " " + s.Value);
		}
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class UserProfile : IUserProfile
	{
		public string userName { get; protected set; }
		public string id { get; protected set; }
		public Texture2D image { get; protected set; }
	}

	// Authenticate signs the one local player in at once.
	public class LocalUser : UserProfile, ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			userName = "Player";
			id = "player-1";
			image = new Texture2D(64, 64);
			authenticated = true;
			callback?.Invoke(true);
		}

		public void SetAuthenticated(bool value) { authenticated = value; }
	}

	public class Score : IScore
	{
		public string userID { get; set; }
		public long value { get; set; }
	}
}
