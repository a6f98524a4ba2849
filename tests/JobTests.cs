/*
 * Drives the game in xUnit tests: each test gets a freshly started run from GameTest, then clicks,
 * taps, presses Back or advances time with Engine.Run and Engine.Step, and asserts on loaded
 * levels, sounds, fader flags, menu panels and Play Games achievement progress. The GameTest
 * helpers wrap lookups into the manager object, the sound table and the achievement dictionary.
 * Each input helper steps one frame, so the game has reacted before the next assert. The assembly
 * attribute runs the tests one at a time; they all go through static singletons and PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using Analytics;
using AppodealAds.Unity.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh run, built as the start builds it, and what the tests look at in it.</summary>
public abstract class GameTest
{
	/// <summary>
	/// Field initializers run before the constructor body, so the start scene exists when the
	/// constructor steps its first frame.
	/// </summary>
	protected readonly GameObject Manager = Scenes.Start();
	/// <summary>
	/// Fetched again on each access rather than cached.
	/// </summary>
	protected ApplicationManager App { get { return Manager.GetComponent<ApplicationManager>(); } }
	protected GooglePlayManager PlayServ { get { return Manager.GetComponent<GooglePlayManager>(); } }
	protected Animator Fade { get { return App.GetFader().GetComponent<Animator>(); } }
	protected Text GuideText { get { return Guide.Instance.GetComponent<Text>(); } }
	/// <summary>
	/// Indexes the manager's child transforms; the tests use child 3 as the options panel, 4 as the
	/// rating panel and 5 as the quit panel.
	/// </summary>
	protected GameObject Panel(int child) { return Manager.transform.GetChild(child).gameObject; }
	/// <summary>
	/// The enum value is cast to an index into the Sounds array, so the enum order must match the
	/// array order.
	/// </summary>
	protected static AudioSource Sound(SoundData sound) { return SoundManager.Instance.Sounds[(int) sound]; }
	/// <summary>
	/// GetValueOrDefault gives null for an id with no entry yet, so Steps reports 0 and Completed
	/// reports false for it.
	/// </summary>
	protected static PlayGamesAchievement Achievement(string id) { return PlayGamesPlatform.Instance.Achievements.GetValueOrDefault("YOUR_ACHIEVEMENT_ID_PREFIX" + id); }
	protected static int Steps(string id) { return Achievement(id)?.steps ?? 0; }
	protected static bool Completed(string id) { return Achievement(id)?.completed == true; }
	protected static void Tap() { Engine.Tap(); Engine.Step(); }
	protected static void Back() { Engine.Press(KeyCode.Escape); Engine.Step(); }
	/// <summary>
	/// The button name is the assert message, so a failed click names the button it could not find.
	/// </summary>
	protected static void Click(string button) { Assert.True(Scenes.Click(button), button); Engine.Step(); }

	protected GameTest()
	{
		// Steps one frame so the start's work has run before any test body asserts on it.
		Engine.Step();
	}
}

/// <summary>One test a job of ../shared/JOBS.md.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void StartOpensTheMenuSignedInWithAdsAndAnalytics()
	{
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Sound(SoundData.MainMenuTheme).isPlaying);
		// Sign-in and the three achievement checks below all come from the start alone, with no
		// input.
		Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
		Assert.True(Completed("GQ"));
		Assert.Equal(1, Steps("DA"));
		Assert.Equal(1, Steps("FQ"));
		Assert.True(Appodeal.isLoaded(2));
		Assert.Equal("FLURRY_ANDROID_KEY", MonoSingleton<Flurry>.Instance.sessionKey);
	}

	[Fact]
	public void PlayStartsARoundAndPostsItsCount()
	{
		// With tutored set, the round shows its count in the guide text;
		// GameIntroDropsTheBoardThenEnablesInput leaves it unset.
		PlayerPrefs.SetInt("tutored", 1);
		Click("Play");
		Assert.Equal(2, Application.loadedLevel);
		// Difficulty reads 3 right after the first Play, and the round counter reads 1.
		Assert.Equal(3, App.Difficulty());
		Assert.Equal(1, App.RoundsPlayed());
		Assert.True(Sound(SoundData.FootstepTheme).isPlaying);
		Assert.Equal(1, Steps("BA"));
		Assert.Equal(1, Steps("Gg"));
		// After 0.1 s the guide shows the round count and the leaderboard holds it; by 1.6 s the
		// text has cleared.
		Engine.Run(0.1f);
		Assert.Equal("1", GuideText.text);
		Assert.Equal(1, PlayGamesPlatform.Instance.Scores["YOUR_LEADERBOARD_ID"]);
		Engine.Run(1.5f);
		Assert.Equal(string.Empty, GuideText.text);
	}

	[Fact]
	public void GameIntroDropsTheBoardThenEnablesInput()
	{
		Click("Play");
		GameObject camera = GameObject.Find("Main Camera");
		// The camera is moved off its rest position so the next asserts show that the intro puts
		// it back.
		camera.transform.position = new Vector3(3, 3, 3);
		// At 3.9 s the intro still blocks input; by 5.2 s the camera animator is off and input is
		// on.
		Engine.Run(3.9f);
		Assert.False(GameObject.Find("Input").GetComponent<InputManager>().enabled);
		Engine.Run(1.3f);
		Assert.False(camera.GetComponent<Animator>().enabled);
		Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
		Assert.False(Sound(SoundData.FootstepTheme).isPlaying);
		Assert.True(Sound(SoundData.IngameTheme).isPlaying);
		Assert.True(Sound(SoundData.GongSound).isPlaying);
		Assert.True(Sound(SoundData.DropBoard).isPlaying);
		Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("Grid").transform.position);
		Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("Blood").transform.position);
		Assert.Equal(0, GameObject.Find("Background").GetComponent<SkeletonAnimation>().timeScale);
		Assert.True(GameObject.Find("Input").GetComponent<InputManager>().enabled);
	}

	[Fact]
	public void BackKeyReturnsToTheMenuAndAsksForRatingOnce()
	{
		PlayerPrefs.SetInt("tutored", 1);
		Click("Play");
		Engine.Run(0.1f);
		// Leaving a round by Back resets the round counter to 0 and clears the guide text.
		Back();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(string.Empty, GuideText.text);
		Assert.Equal(0, App.RoundsPlayed());
		Engine.Run(0.1f);
		// The rating panel appears 0.1 s after returning from a round.
		Assert.True(Panel(4).activeSelf);
		// After Later, a second round and Back no longer bring the panel up.
		Click("Later");
		Click("Play");
		Back();
		Engine.Run(0.1f);
		Assert.False(Panel(4).activeSelf);
	}

	[Fact]
	public void BackKeyWithoutRoundsAsksNothing()
	{
		// With no round played, Back raises no panel and writes no rated key.
		Back();
		Engine.Run(0.1f);
		Assert.False(Panel(4).activeSelf);
		Assert.False(PlayerPrefs.HasKey("rated"));
	}

	[Fact]
	public void FlashbackTapsShowTheSoulsThenReturnToTheMenu()
	{
		Click("Play");
		// The flashback flag is set directly, skipping whatever would set it in play.
		App.ShowingFlashback = true;
		Tap();
		// The first tap shows the prompt; 2.1 s later the guide shows the purified count.
		Assert.Equal("Tap again to continue", GuideText.text);
		Engine.Run(2.1f);
		Assert.Equal("1 Soul Purified", GuideText.text);
		// Two more taps return to the menu level and clear both the round counter and the
		// flashback flag.
		Tap();
		Tap();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(0, App.RoundsPlayed());
		Assert.False(App.ShowingFlashback);
	}

	[Fact]
	public void MusicCarriesOnOnlyBetweenMenuAndFlashback()
	{
		AudioSource theme = Sound(SoundData.MainMenuTheme);
		// A volume other than 1 shows whether the source is left alone or reset.
		theme.volume = 0.2f;
		App.ReloadScene((int) SceneIndex.FlashbackScene);
		Engine.Step();
		// Going menu to flashback to menu keeps the theme playing at 0.2.
		App.ReloadScene((int) SceneIndex.MainMenuScene);
		Engine.Step();
		Assert.True(theme.isPlaying);
		Assert.Equal(0.2f, theme.volume);
		// Moving to credits stops the theme and puts its volume back to 1.
		App.ReloadScene((int) SceneIndex.CreditsScene);
		Engine.Step();
		Assert.False(theme.isPlaying);
		Assert.Equal(1, theme.volume);
	}

	[Fact]
	public void RatingPanelRatesOrCloses()
	{
		// No tutored flag here; one round and Back are enough to raise the rating panel.
		Click("Play");
		Back();
		Engine.Run(0.1f);
		Click("Rate");
		Assert.Contains("open market://details?id=com.example.horror", Engine.Log);
		// Later closes the panel, drops the Option fade flag and leaves the menu's Play button in
		// place.
		Click("Later");
		Assert.False(Panel(4).activeSelf);
		Assert.False(Fade.GetBool("Option"));
		Assert.NotNull(GameObject.Find("Play"));
	}

	[Fact]
	public void OptionsOpenCloseAndSwitchScare()
	{
		Click("Options");
		Assert.True(Panel(3).activeSelf);
		Assert.True(Fade.GetBool("Option"));
		// One click turns scare off and hides its on-image; a second click shows it again.
		Click("Scare");
		Assert.False(GameOptions.Instance.ScareOn());
		Assert.False(GameObject.Find("ScareOn").GetComponent<Image>().enabled);
		Click("Scare");
		Assert.True(GameObject.Find("ScareOn").GetComponent<Image>().enabled);
		Click("Back");
		Assert.False(Panel(3).activeSelf);
		Assert.False(Fade.GetBool("Option"));
	}

	[Fact]
	public void SoundOffSilencesTheThemeAndLaterSounds()
	{
		Click("Options");
		Click("Sound");
		Assert.False(Sound(SoundData.MainMenuTheme).isPlaying);
		Assert.False(GameObject.Find("SoundOn").GetComponent<Image>().enabled);
		Click("Back");
		// The log is cleared so only sounds from the coming round are checked; 5 s covers the
		// whole intro, which plays several sounds when sound is on.
		Engine.Log.Clear();
		Click("Play");
		Engine.Run(5);
		Assert.DoesNotContain(Engine.Log, line => line.EndsWith(" plays"));
		Back();
		Click("Options");
		Click("Sound");
		Assert.True(Sound(SoundData.MainMenuTheme).isPlaying);
		Assert.True(GameObject.Find("SoundOn").GetComponent<Image>().enabled);
	}

	[Fact]
	public void CreditsRollThenReturnToTheMenu()
	{
		Click("Options");
		Click("Credits");
		// Credits close the options panel and remove the menu buttons before the scene loads.
		Assert.False(Panel(3).activeSelf);
		Assert.Null(GameObject.Find("Play"));
		Assert.True(Fade.GetBool("Credits"));
		Assert.True(Completed("JQ"));
		// At 1 s the credits level is loaded; it is still loaded at 22 s, and by 23.1 s the menu
		// is back with the Credits flag cleared.
		Engine.Run(1);
		Assert.Equal(3, Application.loadedLevel);
		Engine.Run(21);
		Assert.Equal(3, Application.loadedLevel);
		Engine.Run(1.1f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(Fade.GetBool("Credits"));
	}

	[Fact]
	public void ATapSkipsTheCredits()
	{
		Click("Options");
		Click("Credits");
		Engine.Run(1);
		// A tap 1 s in skips the roll; the Credits flag is set false exactly once, not a second
		// time when the roll would have ended.
		Tap();
		Engine.Hold(true);
		Engine.Run(1);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Single(Engine.Log, line => line.EndsWith("Credits = False"));
	}

	[Fact]
	public void QuitPanelShowsHidesAndQuits()
	{
		Click("Quit");
		Assert.True(Panel(5).activeSelf);
		Click("No");
		Assert.False(Panel(5).activeSelf);
		// No keeps the game running; only Yes requests the quit.
		Assert.False(Application.quitRequested);
		Click("Quit");
		Click("Yes");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void GhostScareFrightensThenShowsAnAd()
	{
		Click("Play");
		// 5.5 s lets the intro finish so input and the board are in place.
		Engine.Run(5.5f);
		GhostFX ghost = GameObject.Find("Ghost").GetComponent<GhostFX>();
		SpriteRenderer sprite = ghost.GetComponent<SpriteRenderer>();
		Text haunted = GameObject.Find("GameText").transform.GetChild(1).GetComponent<Text>();
		// Index 1 plays the Ghost2 sound; RuleTests shows the default index playing Ghost1.
		ghost.GhostIndex = 1;
		ghost.StartCoroutine(ghost.Activate());
		// The coroutine's first part runs inside StartCoroutine, so the sorting order, one
		// vibration and the sound are checked with no frame stepped.
		Assert.Equal(3, sprite.sortingOrder);
		Assert.Equal(1, Handheld.vibrations);
		Assert.True(Sound(SoundData.Ghost2).isPlaying);
		// A tap during the scare, with the engine held for one step, completes one achievement and
		// steps another.
		Tap();
		Engine.Hold(true);
		Engine.Step();
		Engine.Hold(false);
		Assert.True(Completed("Jw"));
		Assert.Equal(1, Steps("KA"));
		// 1.2 s later the camera sits at z 10, the haunted text is on, the ghost is drawn behind,
		// and no ad has shown yet.
		Engine.Run(1.2f);
		Assert.Equal(10, Camera.main.transform.position.z);
		Assert.True(haunted.enabled);
		Assert.Equal(-1, sprite.sortingOrder);
		Assert.Equal(0, Appodeal.shown);
		// 2 s more ends the scare: text off, camera back at rest, ghost scaled to 2.05, and
		// exactly one ad shown.
		Engine.Run(2);
		Assert.False(haunted.enabled);
		Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
		Assert.Equal(new Vector3(2.05f, 2.05f, 1), ghost.transform.localScale);
		Assert.Equal(1, Appodeal.shown);
	}

	[Fact]
	public void BoardLiftsAndBloodGlows()
	{
		Click("Play");
		Engine.Run(5.5f);
		BoardEffect board = GameObject.Find("Grid").GetComponent<BoardEffect>();
		board.StartCoroutine(board.LiftBoard());
		Assert.True(Sound(SoundData.LiftBoard).isPlaying);
		Engine.Run(1.2f);
		// After 1.2 s the board and its blood both sit at y 26.
		Assert.Equal(new Vector3(0, 26, 0), board.transform.position);
		Assert.Equal(new Vector3(0, 26, 0), board.Blood.transform.position);
		BoardBloodEffect blood = board.Blood.GetComponent<BoardBloodEffect>();
		Light light = blood.transform.GetChild(0).GetComponent<Light>();
		// The light starts at 0.5, the glow's first argument.
		light.intensity = 0.5f;
		blood.StartCoroutine(blood.BloodGlow(0.5f, 2));
		// The shadow material is swapped in as soon as the glow starts.
		Assert.Same(blood.SpriteShadow, blood.GetComponent<SpriteRenderer>().material);
		float peak = 0;
		// Over 120 frames the intensity peaks at exactly 2, the second argument, then settles back
		// at 0.5 with the default material restored.
		for (int frame = 0; frame < 120; frame++)
		{
			Engine.Step();
			peak = System.Math.Max(peak, light.intensity);
		}
		Assert.Equal(2, peak);
		Assert.Equal(0.5f, light.intensity);
		Assert.Same(blood.DefaultSprite, blood.GetComponent<SpriteRenderer>().material);
	}

	[Fact]
	public void ButtonsFireOnPressOrOnReleaseAsSet()
	{
		ButtonBehaviour button = GameObject.Find("Quit").GetComponent<ButtonBehaviour>();
		// With the default setting the action fires on press; ShowQuit(false) then hides the panel
		// for the second half.
		button.gameObject.SendMessage("OnMouseDown");
		Assert.True(Panel(5).activeSelf);
		button.gameObject.SendMessage("OnMouseUp");
		App.ShowQuit(false);
		Assert.False(Panel(5).activeSelf);
		// With FALSE, press does nothing and release fires the action.
		button.InvokeInstantly = ButtonBehaviour.InvokeType.FALSE;
		button.gameObject.SendMessage("OnMouseDown");
		Assert.False(Panel(5).activeSelf);
		button.gameObject.SendMessage("OnMouseUp");
		Assert.True(Panel(5).activeSelf);
	}

	[Fact]
	public void FadeFlagsAndStopStartClearingStart()
	{
		App.GetFader().StartGame();
		Assert.True(Fade.GetBool("Start"));
		// Leaving the animator state clears the Start flag.
		Fade.ExitState();
		Assert.False(Fade.GetBool("Start"));
		App.GetFader().ShowFlashback(true);
		Assert.True(Fade.GetBool("Flashback"));
		// Blocking a fade menu both sets its flag and makes the fader block raycasts.
		App.GetFader().BlockFadeMenu("Option", true);
		Assert.True(Fade.GetBool("Option"));
		Assert.True(App.GetFader().GetComponent<CanvasGroup>().blocksRaycasts);
	}

	[Fact]
	public void AchievementsAndLeaderboardScreensOpen()
	{
		Click("Achievements");
		Click("Leaderboard");
		// Both screens are checked through the lines the engine logs.
		Assert.Contains("achievements screen opened", Engine.Log);
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID opened", Engine.Log);
	}
}
