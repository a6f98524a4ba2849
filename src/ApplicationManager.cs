/*
 * Stays alive across scene loads as the central game controller. It tracks difficulty and rounds
 * played, sends the scene changes it makes through ReloadScene so the menu, footstep and in-game
 * music stop and restart to match, and reports progress to GooglePlayManager. Start loads the
 * menu, begins sign-in and polls for authentication before reporting launch achievements.
 * NextLevel advances difficulty and the round count, then reloads the game scene. Update handles
 * the two-tap flashback exit and the Escape key; both return to the menu, reset the round count
 * and may ask for a rating.
 */
using UnityEngine;
using System.Collections;
using Analytics;
using AppodealAds.Unity.Api;
using GooglePlayGames;

/// <summary>
/// Application manager.
/// </summary>
public class ApplicationManager : MonoBehaviour
{
	/// <summary>
	/// Starts at 1. NextLevel jumps from 1 straight to 3 and then counts up by one, so successive
	/// rounds go 1, 3, 4, 5.
	/// </summary>
	private int _difficulty = 1;
	/// <summary>
	/// Counts rounds since the last return to the menu; the flashback exit and Escape reset it to
	/// 0.
	/// </summary>
	private int _roundsPlayed;
	private GooglePlayManager _playServ;
	private Fading _fader;
	[HideInInspector]
	public bool ShowingFlashback;
	/// <summary>
	/// True only while ContinueInstructions shows its "Tap again" prompt; a tap in that window
	/// leaves the flashback.
	/// </summary>
	private bool _readyToCont;
	private Coroutine _flashbackTap;
	[HideInInspector]
	public int TutorialStage = 1;
	private bool _played;

    // Use this for initialization
    void Awake ()
    {		
		// Keeps this object, its child fader and the GooglePlayManager alive across LoadLevel
		// calls, so round and difficulty state survive scene changes.
		DontDestroyOnLoad(this);
		// Child order matters: child 1 holds the Fading animator, and children 4 and 5 are the
		// rating and quit panels toggled later.
		_fader = this.transform.GetChild(1).gameObject.GetComponent<Fading>();
		Screen.orientation = ScreenOrientation.Portrait;
		_playServ = GetComponent<GooglePlayManager>();
    }

	void Start ()
	{
		ReloadScene((int) SceneIndex.MainMenuScene);
		_playServ.LogIn();
		StartCoroutine(WaitForLogIn());
		SoundManager.Instance.PlaySoundFor((int)SoundData.MainMenuTheme);
	}

	IEnumerator WaitForLogIn() {
		
		float currentTime = 0;
		
		// Polls at most 10 times, 10 seconds apart, so it gives up after about 100 seconds without
		// sign-in.
		while(!PlayGamesPlatform.Instance.IsAuthenticated() && currentTime < 10) {
			currentTime++;
			yield return new WaitForSeconds(10);
		}
		
		if(PlayGamesPlatform.Instance.IsAuthenticated()) {
			_playServ.UnlockAchievement("GQ");
			_playServ.IncrementAchievementsOf("launch");
		}
	}

	public void NextLevel ()
	{
		if (_difficulty == 1)
		{
			_difficulty = 3;
		}
		else
		{
			_difficulty++;	
		}

		// Checked before the increment below, so these fire when leaving rounds 2, 6, 9 and 16;
		// minus one gives 1, 5, 8 and 15, the cases UnlockLevelAchivement matches.
		if (_roundsPlayed == 2 || _roundsPlayed == 6 || _roundsPlayed == 9 || _roundsPlayed == 16)
		{
			_playServ.UnlockLevelAchivement(_roundsPlayed - 1);
		}

		if (_roundsPlayed == 11)
		{
			_playServ.IncrementSingleOfType("Kw");
		}

		_playServ.IncrementAchievementsOf("soul");
		// Incremented before ShowSouls starts, so the banner shows the new count.
		_roundsPlayed++;
      	ReloadScene ((int)SceneIndex.GameScene);
		if (PlayerPrefs.HasKey("tutored"))
		{
			StartCoroutine(ShowSouls());
		}
	}

	private IEnumerator ShowSouls ()
	{
		yield return new WaitForSeconds(0.01f);
		Guide.Instance.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,308,0);
		StartCoroutine(Guide.Instance.ChangeTo(_roundsPlayed.ToString(),100,1.5f,_roundsPlayed));
	}

	public void ReloadScene (int scene)
	{
		// Stops and resets every SoundData index from MainMenuTheme through IngameTheme. Moves
		// from menu to flashback and from flashback to menu skip this, so the current track keeps
		// playing.
		if (Application.loadedLevel != (int)SceneIndex.MainMenuScene || scene != (int)SceneIndex.FlashbackScene)
		{
			if (Application.loadedLevel != (int)SceneIndex.FlashbackScene || scene != (int)SceneIndex.MainMenuScene)
			{
				for (int index = (int) SoundData.MainMenuTheme; index <= (int) SoundData.IngameTheme; index++)
				{
					SoundManager.Instance.StopSoundOf(index);
					SoundManager.Instance.ReturnToNormalVolume(index);
				}
			}
		}

		switch (scene)
		{
			case (int) SceneIndex.MainMenuScene:
				// Returning from the flashback skips this block because the menu music was never
				// stopped.
				if (Application.loadedLevel != (int)SceneIndex.FlashbackScene)
				{
					if (_played)
					{
						Guide.Instance.PermaChangeTo(string.Empty, 0);
					}

					if (GameOptions.Instance.SoundOn())
					{
						SoundManager.Instance.PlaySoundFor((int) SoundData.MainMenuTheme);				
					}
				}				
				break;
			case (int) SceneIndex.GameScene:
				if (GameOptions.Instance.SoundOn())
				{
					SoundManager.Instance.PlaySoundFor((int) SoundData.FootstepTheme);								
				}
				_playServ.IncrementAchievementsOf("walk");
				break;
		}
      	Application.LoadLevel (scene);
		
	}

	public void ShowAds ()
	{
		// The value 2 matches the one AppodealManager passes to setAutoCache and initialize.
		if (Appodeal.isLoaded(2))
		{
			Appodeal.show(2);	
		}

	}

	private IEnumerator AskForRating ()
	{
		Debug.Log("ask for rating");
		yield return new WaitForSeconds(0.01f);
		// Asks at most once: the "rated" flag is saved as soon as the prompt opens, whether or not
		// the player rates.
		if (!PlayerPrefs.HasKey("rated") || PlayerPrefs.GetInt("rated") != 1)
		{
			LinkManager.Instance.LinksShow(false);
			this.transform.GetChild(4).gameObject.SetActive(true);
			_fader.BlockFadeMenu("Option", true);
			PlayerPrefs.SetInt ("rated", 1);			
			PlayerPrefs.Save();			
		}
	}

	/// <summary>
	/// Undoes the UI changes AskForRating made: unblocks the fader, restores the links and hides
	/// child 4.
	/// </summary>
	public void CancelRate ()
	{
		_fader.BlockFadeMenu("Option", false);
		LinkManager.Instance.LinksShow(true);
		this.transform.GetChild(4).gameObject.SetActive(false);	
	}

	public void RateWrapper ()
	{
		LinkManager.Instance.Rate ();
	}

	public void ShowCredits ()
	{	
		LinkManager.Instance.ShowOption ();
		LinkManager.Instance.LinksShow (false);
		_fader.ShowCredits (true);
		StartCoroutine(LinkManager.Instance.WaitToLoad((int) SceneIndex.CreditsScene));
		_playServ.UnlockAchievement("JQ");
	}

	public int Difficulty()
	{
		return _difficulty;
	}

	public int RoundsPlayed()
	{
		return _roundsPlayed;
	}

	public GooglePlayManager PlayServ()
	{
		return _playServ;
	}

	public Fading GetFader()
	{
		return _fader;
	}

	void Update ()
	{
			// The first tap starts ContinueInstructions; a second tap while its prompt is up
			// returns to the menu.
			if (ShowingFlashback && Input.touchCount > 0)	
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					if (_readyToCont)
					{
						ReloadScene((int) SceneIndex.MainMenuScene);
						Guide.Instance.PermaChangeTo(string.Empty, 0);
						if (_roundsPlayed > 0)
						{
							StartCoroutine(AskForRating ());
						}
						ShowingFlashback = false;
						StopCoroutine(_flashbackTap);
						_readyToCont = false;
						_roundsPlayed = 0;
					}
					else
					{
						_flashbackTap = StartCoroutine(ContinueInstructions());		
					}
				}
			}

		// Escape, which is the Android back button, takes the same exit from any scene.
		// StopCoroutine is guarded here because no flashback tap may have started.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ReloadScene((int) SceneIndex.MainMenuScene);
			Guide.Instance.PermaChangeTo(string.Empty, 0);
			if (_roundsPlayed > 0)
			{
				StartCoroutine(AskForRating ());
			}
			ShowingFlashback = false;
			if (_flashbackTap != null)
			{
				StopCoroutine(_flashbackTap);
			}
			_readyToCont = false;
			_roundsPlayed = 0;
		}
	}

	/// <summary>
	/// After the two-second prompt the guide shows the count, for example "1 Soul Purified" for 1
	/// round or "3 Souls Purified" for 3.
	/// </summary>
	private IEnumerator ContinueInstructions ()
	{
		_readyToCont = true;
		yield return StartCoroutine(Guide.Instance.ChangeTo("Tap again to continue",50,2));
		_readyToCont = false;
		Guide.Instance.PermaChangeTo((_roundsPlayed < 2 ? _roundsPlayed + " Soul Purified" : _roundsPlayed + " Souls Purified"),50);
	}

	public void SetPlayed()
	{
		_played = true;
	}

	public void SetDifficulty(int difficulty)
	{
		_difficulty  = difficulty;
	}

	/// <summary>
	/// Child 5 is the quit panel; the fader's CanvasGroup blocks raycasts while it is shown.
	/// </summary>
	public void ShowQuit(bool show)
	{
		_fader.BlockFadeMenu("Option", show);
		transform.GetChild(5).gameObject.SetActive(show);
	}

	public void QuitGame()
	{
		Application.Quit();
	}
}
