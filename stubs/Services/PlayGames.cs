// Stand-in for the Google Play Games plug-in (a sign-in service, not rebuilt): it signs in a local player
// and keeps achievement steps and best scores in memory. Not the real service; nothing leaves the machine.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();

		public readonly PlayGamesLocalUser localUser = new PlayGamesLocalUser();
		public readonly Dictionary<string, int> achievements = new Dictionary<string, int>();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		/// <summary>Adds the steps to the achievement; fails unless the player is signed in.</summary>
		public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
		{
			if (localUser.authenticated) achievements[achievementId] = achievements.GetValueOrDefault(achievementId) + steps;
			callback(localUser.authenticated);
		}

		/// <summary>Keeps the best score of each board; fails unless the player is signed in.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (localUser.authenticated && (!scores.ContainsKey(board) || score > scores[board])) scores[board] = score;
			callback(localUser.authenticated);
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Play Games: leaderboard");
			foreach (KeyValuePair<string, long> board in scores) Debug.Log("  " + board.Key + ": " + board.Value + " (" + localUser.userName + ")");
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public string userName { get { return authenticated ? Environment.UserName : string.Empty; } }
		public string id { get { return authenticated ? "local:" + Environment.UserName : string.Empty; } }
		public bool underage { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Play Games: signed in as " + userName);
			callback(true);
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>Only named by the game's InvitationReceivedDelegate.</summary>
	public class Invitation { }
}
