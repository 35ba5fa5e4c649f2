// Stand-in for the Google Play Games plug-in: sign-in, leaderboards and achievements kept in memory for the one local player.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		public static PlayGamesPlatform Instance { get; internal set; } = new PlayGamesPlatform();
		public IRealTimeMultiplayerClient RealTime { get; }

		internal PlayGamesPlatform() { RealTime = new RealTimeClient(localUser); }


		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		/// <summary>
		/// start, rowCount, collection and timeSpan are ignored: at most the local user's own kept
		/// score returns, where the plug-in returns leaderboard rows.
		/// </summary>
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
			LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			bool ok = localUser.authenticated;
			IScore[] kept = ok && scores.TryGetValue(leaderboardId, out long value)
				? new IScore[] { new Score { userID = localUser.id, value = value } }
				: new IScore[0];
			callback(new LeaderboardScoreData { Scores = kept });
		}

		public void SignOut() { ((LocalUser)localUser).SetAuthenticated(false); }
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart { TopScores, PlayerCentered }
	public enum LeaderboardCollection { Public }
	public enum LeaderboardTimeSpan { AllTime }

	public class LeaderboardScoreData
	{
		public IScore[] Scores { get; internal set; }
	}
}
