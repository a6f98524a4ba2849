/*
 * Wraps Google Play Games achievements and the leaderboard. Each achievement id is AchieveId plus
 * a short suffix. IncrementAchievementsOf picks a group of suffixes by type name ("soul",
 * "launch", "walk", "tap", "die") and steps each one. The unlock methods, and increments of
 * already completed achievements, also step "Kg". Two coroutines time player idleness:
 * CountInactiveTime unlocks achievements at 5 and 15 seconds, and Count7Seconds sets
 * InputManager.tapAt7 after 7 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using GooglePlayGames;

public class GooglePlayManager : MonoBehaviour 
{
	//Achievements
	
	private const string AchieveId = "YOUR_ACHIEVEMENT_ID_PREFIX";
	private string[] _launchAchieve = {"DA","DQ","Dg","Dw","EA","EQ","Eg","Ew","FA","FQ"};
	private string[] _die = {"Hg","Hw"};
	private string[] _soul = {"BA","Fg"};
	private string[] _walking = {"Gg","Gw","HA"};
	private string[] _tap = {"IA","IQ","Ig"};

	void Awake()
	{
		// Activate makes Play Games the platform behind Social. Because it runs in Awake, it comes
		// before the LogIn call in ApplicationManager.Start.
		PlayGamesPlatform.Activate();
	}
	
	// Called from ApplicationManager
	public void LogIn()
	{
		Social.localUser.Authenticate((bool success) => {		
			Debug.Log (success ? "successful login" : "unsucessful login");
		});
	}
	
	public void UnlockAchievement (string endId)
	{
		Social.ReportProgress(AchieveId + endId, 100.0, (bool success) => {
			Debug.Log (success ? "sucessfully unlocked" : "unlock unsuccessful");
		});
		IncrementSingleOfType("Kg");
	}

	public void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}
	
	/// <summary>
	/// Only levels 1, 5, 8 and 15 unlock anything, but "Kg" is incremented for any level.
	/// </summary>
	public void UnlockLevelAchivement(int level)
	{
		switch(level)
		{
		case 1:
			Social.ReportProgress(AchieveId + "Bg", 100.0, (bool success) => {
				Debug.Log (success ? "sucessfully unlocked" : "unlock unsuccessful");
			});
			break;
		case 5:
			Social.ReportProgress(AchieveId + "Bw", 100.0, (bool success) => {
				Debug.Log (success ? "sucessfully unlocked" : "unlock unsuccessful");
			});
			break;
		case 8:
			Social.ReportProgress(AchieveId + "Cg", 100.0, (bool success) => {
				Debug.Log (success ? "sucessfully unlocked" : "unlock unsuccessful");
			});
			break;
		case 15:
			Social.ReportProgress(AchieveId + "Cw", 100.0, (bool success) => {
				Debug.Log (success ? "sucessfully unlocked" : "unlock unsuccessful");
			});
			break;
		}
		IncrementSingleOfType("Kg");
	}
	
	public void IncrementAchievementsOf(string achievementType)
	{
		string[] achieveList = null;
		
		switch (achievementType)
		{
		case "soul":
			achieveList = _soul;
			break;
		case "launch":
			achieveList = _launchAchieve;
			break;
		case "walk":
			achieveList = _walking;
			break;
		case "tap":
			achieveList = _tap;
			break;
		case "die":
			achieveList = _die;
			break;
		}
		
		if (achieveList!=null)
		{
			for (int index = 0; index < achieveList.Length; index++)
			{
				IncrementSingleOfType(achieveList[index]);
			}
			
			// After the increments, if the group's first achievement reports completed, the type
			// name goes to UnlockAndReveal, except for "launch" and "die".
			Social.LoadAchievements(achievements =>
			                        {			
				for (int index = 0; index < achievements.Length;index++)
				{
					if (achievements[index].id == AchieveId + achieveList[0])
					{
						if (achievements[index].completed && !(achievementType == "launch") && !(achievementType == "die"))
						{
							UnlockAndReveal(achievementType);
						}
					}
				}})		;
		}
	}

	public void IncrementSingleOfType (string id)
	{
		// Adds one step. Then, if this achievement already shows as completed, it also increments
		// "Kg", unless it is "Kg" itself.
		PlayGamesPlatform.Instance.IncrementAchievement (AchieveId+id, 1, sucess => {Debug.Log(sucess);});
		Social.LoadAchievements(achievements =>
		{			
			for (int index = 0; index < achievements.Length;index++)
			{
				if (achievements[index].id == AchieveId + id)
				{
					// The id != "Kg" test ends the recursion; without it, a completed "Kg" would
					// keep incrementing itself.
					if (achievements[index].completed && id != "Kg")
					{
						IncrementSingleOfType("Kg");
					}
				}
			}});
	}
	
	public void UnlockAndReveal(string achievementType)
	{
		switch (achievementType)
		{
		case "die":
			Social.ReportProgress(AchieveId+"AQ",100,success => {Debug.Log(success);});
			IncrementSingleOfType("Kg");
			break;
		case "ghost":
			Social.ReportProgress(AchieveId+"Jw",100, success => {Debug.Log(success);});
			IncrementSingleOfType("Kg");
			break;
		case "wait":
			UnlockAchievement("BQ");
			// Reporting progress 0 reveals these two without unlocking them; CountInactiveTime
			// unlocks GA later.
			Social.ReportProgress(AchieveId+"GA", 0, success => {Debug.Log(success);});
			Social.ReportProgress(AchieveId+"HQ", 0, success => {Debug.Log(success);});
			break;
		}
	}
	
	public void ShowLeaderboard()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI ("YOUR_LEADERBOARD_ID");
	}

	/// <summary>
	/// Posts to the same leaderboard id that ShowLeaderboard opens.
	/// </summary>
	public void PostScore(int score)
	{
		Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success) => {			
			Debug.Log(success ? "post score success" : "post score fail");
		});
	}
	
	public IEnumerator CountInactiveTime()
	{
		int currentCount = 0;
		
		// Counts whole seconds: "wait" fires after 5 seconds and GA after 15 in total, that is 10
		// seconds later.
		while (currentCount != 5)
		{
			currentCount++;
			yield return new WaitForSeconds(1);
		}
		
		UnlockAndReveal("wait");
		
		IncrementSingleOfType("Fw");

		while (currentCount != 15)
		{
			currentCount++;
			yield return new WaitForSeconds(1);
		}
		
		UnlockAchievement("GA");
	}

	/// <summary>
	/// After seven one-second waits, sets the flag on the InputManager of the object tagged Input.
	/// </summary>
	public IEnumerator Count7Seconds()
	{
		int currentTime = 0;
		while(currentTime != 7)
		{
			currentTime++;
			yield return new WaitForSeconds(1);
		}
		GameObject.FindGameObjectWithTag("Input").GetComponent<InputManager>().tapAt7 = true;
	}
}
