/*
 * Calls ApplicationManager and GooglePlayManager methods and coroutines directly on the fresh run
 * from GameTest, then reads achievement steps and completion, difficulty, input flags and ad
 * counts. Each timed rule is run to just short of its threshold and then just past it.
 */
using System.Collections.Generic;
using System.Linq;
using AppodealAds.Unity.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void DifficultyAndLevelAchievementsFollowTheRounds()
	{
		string[] ids = { "Bg", "Bw", "Cg", "Cw", "Kw" };
		Dictionary<string, int> firstAfter = new Dictionary<string, int>();
		List<int> difficulty = new List<int> { App.Difficulty() };
		// Seventeen calls to NextLevel; for each id, firstAfter records the loop index after which
		// it first shows any progress.
		for (int finished = 0; finished <= 16; finished++)
		{
			App.NextLevel();
			difficulty.Add(App.Difficulty());
			foreach (string id in ids.Where(id => Steps(id) > 0 || Completed(id)))
			{
				// TryAdd keeps only the first index, so later rounds do not overwrite it.
				firstAfter.TryAdd(id, finished);
			}
		}
		// Difficulty starts at 1 and then reads 3, 4, 5 after the first three levels.
		Assert.Equal(new[] { 1, 3, 4, 5 }, difficulty.Take(4));
		// For example, Bg first shows progress after index 2, the third NextLevel call.
		Assert.Equal(new[] { 2, 6, 9, 16, 11 }, ids.Select(id => firstAfter[id]));
		// NextLevel alone posts no leaderboard score.
		Assert.Empty(PlayGamesPlatform.Instance.Scores);
	}

	[Fact]
	public void IncrementsOfATypeAndOfCompletedAchievements()
	{
		PlayServ.IncrementAchievementsOf("tap");
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "IA", "IQ", "Ig" }.Select(Steps));
		int kg = Steps("Kg");
		// Kg gains a step only when the given achievement is already completed: IA has one step
		// and is not, while GQ is completed by the start.
		PlayServ.IncrementSingleOfType("IA");
		Assert.Equal(kg, Steps("Kg"));
		PlayServ.IncrementSingleOfType("GQ");
		Assert.Equal(kg + 1, Steps("Kg"));
		// Unlocking Kg itself also adds one Kg step.
		PlayServ.UnlockAchievement("Kg");
		Assert.Equal(kg + 2, Steps("Kg"));
	}

	[Fact]
	public void UnlockAndRevealForDieGhostAndWait()
	{
		int kg = Steps("Kg");
		PlayServ.UnlockAndReveal("die");
		PlayServ.UnlockAndReveal("ghost");
		Assert.True(Completed("AQ") && Completed("Jw"));
		// Each of die and ghost adds one step to Kg.
		Assert.Equal(kg + 2, Steps("Kg"));
		// wait completes BQ and only reveals GA and HQ.
		PlayServ.UnlockAndReveal("wait");
		Assert.True(Completed("BQ"));
		Assert.True(Achievement("GA").revealed && !Completed("GA"));
		Assert.True(Achievement("HQ").revealed && !Completed("HQ"));
	}

	[Fact]
	public void InactiveTimeRevealsAt5AndUnlocksAt15Seconds()
	{
		PlayServ.StartCoroutine(PlayServ.CountInactiveTime());
		// BQ completes between 4.9 and 5.1 s, stepping Fw once; GA completes between 14.9 and 15.1
		// s.
		Engine.Run(4.9f);
		Assert.False(Completed("BQ"));
		Engine.Run(0.2f);
		Assert.True(Completed("BQ"));
		Assert.Equal(1, Steps("Fw"));
		Engine.Run(9.8f);
		Assert.False(Completed("GA"));
		Engine.Run(0.2f);
		Assert.True(Completed("GA"));
	}

	[Fact]
	public void SevenSecondsSetTapAt7()
	{
		Click("Play");
		InputManager input = GameObject.Find("Input").GetComponent<InputManager>();
		PlayServ.StartCoroutine(PlayServ.Count7Seconds());
		// tapAt7 turns on between 6.9 and 7.1 s.
		Engine.Run(6.9f);
		Assert.False(input.tapAt7);
		Engine.Run(0.2f);
		Assert.True(input.tapAt7);
	}

	[Fact]
	public void GhostSoundFollowsItsIndex()
	{
		Click("Play");
		GhostFX ghost = GameObject.Find("Ghost").GetComponent<GhostFX>();
		ghost.StartCoroutine(ghost.Activate());
		Assert.True(Sound(SoundData.Ghost1).isPlaying);
		Sound(SoundData.Ghost1).Stop();
		// Index 2 plays neither Ghost1 nor Ghost2.
		ghost.GhostIndex = 2;
		ghost.StartCoroutine(ghost.Activate());
		Assert.False(Sound(SoundData.Ghost1).isPlaying || Sound(SoundData.Ghost2).isPlaying);
	}

	[Fact]
	public void AdsShowOnlyWhenLoaded()
	{
		// With auto-cache off nothing is loaded, so ShowAds shows no ad.
		Appodeal.setAutoCache(2, false);
		App.ShowAds();
		Assert.Equal(0, Appodeal.shown);
	}
}
