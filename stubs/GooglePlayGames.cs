// Stand-in for the Google Play Games plug-in: sign-in, achievements and leaderboards, kept in memory.
// Sign-in always succeeds; before it every report fails. Callbacks are called at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesAchievement : IAchievement
	{
		public string id { get; internal set; }
		public bool completed { get; internal set; }
		public bool revealed { get; internal set; }
		public int steps { get; internal set; }
	}

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
		/// <summary>Host side: the steps that complete an incremental achievement (none by default).</summary>
		public readonly Dictionary<string, int> TotalSteps = new Dictionary<string, int>();
		public readonly Dictionary<string, PlayGamesAchievement> Achievements = new Dictionary<string, PlayGamesAchievement>();
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		bool _authenticated;

		internal static void Reset() { Instance = new PlayGamesPlatform(); }

		public static void Activate() { Social.Active = Instance; }

		public ILocalUser localUser { get { return this; } }

		public void Authenticate(Action<bool> callback)
		{
			_authenticated = true;
			Engine.Say("signed in to Play Games");
			callback(true);
		}

		public bool IsAuthenticated() { return _authenticated; }

		PlayGamesAchievement Get(string id)
		{
			if (!Achievements.TryGetValue(id, out PlayGamesAchievement achievement))
			{
				Achievements[id] = achievement = new PlayGamesAchievement { id = id };
			}
			return achievement;
		}

		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (_authenticated)
			{
				PlayGamesAchievement achievement = Get(id);
				achievement.revealed = true;
				achievement.completed |= progress >= 100;
				Engine.Say($"achievement {id} {(progress >= 100 ? "unlocked" : "revealed")}");
			}
			callback(_authenticated);
		}

		public void IncrementAchievement(string id, int steps, Action<bool> callback)
		{
			if (_authenticated)
			{
				PlayGamesAchievement achievement = Get(id);
				achievement.steps += steps;
				achievement.completed |= TotalSteps.TryGetValue(id, out int total) && achievement.steps >= total;
				Engine.Say($"achievement {id} at {achievement.steps} steps");
			}
			callback(_authenticated);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(_authenticated ? Achievements.Values.ToArray<IAchievement>() : new IAchievement[0]);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (_authenticated)
			{
				Scores[board] = score;
				Engine.Say($"score {score} posted to {board}");
			}
			callback(_authenticated);
		}

		/// <summary>
		/// These only print a line, while the plug-in opens the Play Games screens.
		/// </summary>
		public void ShowAchievementsUI() { Engine.Say("achievements screen opened"); }
		public void ShowLeaderboardUI(string board) { Engine.Say($"leaderboard {board} opened"); }
	}
}
