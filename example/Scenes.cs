/*
 * Builds, through the Engine host, the objects each scene holds and wires their buttons to the
 * game's managers. Start resets the host, registers one builder per scene index in
 * Engine.SceneBuilders, and builds the GameManager tree. A later scene load runs the matching
 * builder, which finds the GameManager by tag to reach its components. Child parents a new object
 * under another, and Button adds a collider and a ButtonBehaviour to such a child. Click drives a
 * button through the mouse messages a touch would send.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of building the scenes: the objects that they would hold, as ../shared/JOBS.md
/// lists them. Art is blank and keys are placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>A fresh run: scene 0, the GameManager, with the builders of scenes 1 to 4 registered.</summary>
	public static GameObject Start ()
	{
		// Reset destroys every object and clears SceneBuilders, so the builders have to be
		// registered after it.
		Engine.Reset();
		Application.bundleIdentifier = "com.example.horror";
		Engine.SceneBuilders[(int) SceneIndex.MainMenuScene] = MainMenu;
		Engine.SceneBuilders[(int) SceneIndex.GameScene] = Game;
		Engine.SceneBuilders[(int) SceneIndex.CreditsScene] = Credits;
		// Loading scene 4 destroys the root objects that are not kept and then builds nothing.
		Engine.SceneBuilders[(int) SceneIndex.FlashbackScene] = () => { };

		GameObject manager = new GameObject("GameManager") { tag = "GameManager" };
		// Children keep this order so that OptionsPanel is child 3 (Empty 0, Fade 1, GuideText 2),
		// the index LinkManager.ShowOption reads.
		Child(manager, "Empty");
		GameObject fade = Child(manager, "Fade");
		fade.AddComponent<Animator>().behaviours.Add(new StopStart());
		fade.AddComponent<CanvasGroup>();
		fade.AddComponent<Fading>();
		GameObject guide = Child(manager, "GuideText");
		guide.AddComponent<RectTransform>();
		// Text must come before Guide, because Guide.Awake runs inside AddComponent and caches
		// GetComponent<Text>().
		guide.AddComponent<Text>();
		guide.AddComponent<Guide>();
		GameObject options = Child(manager, "OptionsPanel");
		ButtonBehaviour sound = Button(options, "Sound"), scare = Button(options, "Scare");
		Child(sound.gameObject, "SoundOn").AddComponent<Image>();
		Child(scare.gameObject, "ScareOn").AddComponent<Image>();
		ButtonBehaviour credits = Button(options, "Credits"), back = Button(options, "Back");
		GameObject rating = Child(manager, "RatingPanel");
		ButtonBehaviour rate = Button(rating, "Rate"), later = Button(rating, "Later");
		GameObject quit = Child(manager, "QuitPanel");
		ButtonBehaviour yes = Button(quit, "Yes"), no = Button(quit, "No");
		// Hidden panels are skipped by Find, so their buttons cannot be clicked until shown.
		options.SetActive(false);
		rating.SetActive(false);
		quit.SetActive(false);

		// There is one source per SoundData value, and index i plays the clip named after value i
		// (index 3 is GongSound), which is how SoundManager's int arguments pick sounds.
		AudioSource[] sounds = new AudioSource[Enum.GetValues<SoundData>().Length];
		for (int index = 0; index < sounds.Length; index++)
		{
			sounds[index] = manager.AddComponent<AudioSource>();
			sounds[index].clip = new AudioClip(((SoundData) index).ToString());
		}
		GameOptions gameOptions = manager.AddComponent<GameOptions>();
		// Sounds is set before Awake, which reads Sounds.Length.
		manager.AddComponent<SoundManager>(s => s.Sounds = sounds);
		manager.AddComponent<GooglePlayManager>();
		ApplicationManager app = manager.AddComponent<ApplicationManager>();
		manager.AddComponent<AppodealManager>(a => a.AppKey = "APPODEAL_APP_KEY");
		manager.AddComponent<FlurryManager>(f => { f.AndroidKey = "FLURRY_ANDROID_KEY"; f.iOSKey = "FLURRY_IOS_KEY"; });

		sound.setOnTouch(gameOptions.SwitchSound);
		scare.setOnTouch(gameOptions.SwitchScare);
		credits.setOnTouch(app.ShowCredits);
		back.setOnTouch(gameOptions.CancelOption);
		rate.setOnTouch(app.RateWrapper);
		later.setOnTouch(app.CancelRate);
		yes.setOnTouch(app.QuitGame);
		// No passes false, while the menu's Quit button passes true.
		no.setOnTouch(() => app.ShowQuit(false));
		return manager;
	}

	/// <summary>Presses and releases the named button, as a touch on its collider does.</summary>
	public static bool Click (string name)
	{
		// Only active objects match, and with duplicate names the earliest created one wins.
		GameObject button = GameObject.Find(name);
		if (button == null || button.GetComponent<ButtonBehaviour>() == null)
		{
			return false;
		}
		// Down, then up, goes to every component of the button.
		button.SendMessage("OnMouseDown");
		button.SendMessage("OnMouseUp");
		return true;
	}

	static void MainMenu ()
	{
		// The GameManager must still be present and active when this builder runs during a load.
		GameObject manager = GameObject.FindGameObjectWithTag("GameManager");
		ApplicationManager app = manager.GetComponent<ApplicationManager>();
		GooglePlayManager playServ = manager.GetComponent<GooglePlayManager>();
		GameObject links = new GameObject("Links");
		LinkManager linkManager = links.AddComponent<LinkManager>();
		// These buttons become the children of Links, and LinksShow toggles all of them together.
		Button(links, "Play").setOnTouch(app.NextLevel);
		Button(links, "Options").setOnTouch(linkManager.ShowOption);
		Button(links, "Achievements").setOnTouch(playServ.ShowAchievements);
		Button(links, "Leaderboard").setOnTouch(playServ.ShowLeaderboard);
		Button(links, "Quit").setOnTouch(() => app.ShowQuit(true));
	}

	static void Game ()
	{
		GameObject grid = new GameObject("Grid");
		grid.transform.position = new Vector3(0, 26, 0);
		GameObject blood = new GameObject("Blood");
		// Both objects are roots, so Blood starts at (0, 26, 0) like Grid.
		blood.transform.position = grid.transform.position;
		GameObject background = new GameObject("Background");
		GameObject input = new GameObject("Input") { tag = "Input" };

		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<Animator>();
		// Grid and Input are set before CameraController's Awake.
		camera.AddComponent<CameraController>(c => { c.Grid = grid; c.Input = input; });

		blood.AddComponent<SpriteRenderer>();
		blood.AddComponent<BoardBloodEffect>(b => { b.DefaultSprite = new Material("Sprite"); b.SpriteShadow = new Material("SpriteShadow"); });
		Child(blood, "BloodLight").AddComponent<Light>();
		// Background gets its components only after this, so BoardEffect's Awake cannot see them.
		grid.AddComponent<BoardEffect>(b => { b.Blood = blood; b.Background = background; });
		background.AddComponent<SkeletonAnimation>();
		// SkeletonAnimation comes first, because this Awake caches it.
		background.AddComponent<SpineAnimationBehaviour>();
		input.AddComponent<InputManager>().enabled = false;

		GameObject ghost = new GameObject("Ghost");
		ghost.AddComponent<SpriteRenderer>().sortingOrder = -1;
		ghost.AddComponent<GhostFX>();
		GameObject gameText = new GameObject("GameText") { tag = "GameText" };
		Child(gameText, "RoundText");
		Text haunted = Child(gameText, "HauntedText").AddComponent<Text>();
		haunted.text = "Haunted";
		haunted.enabled = false;
	}

	static void Credits ()
	{
		new GameObject("CreditsText").AddComponent<CreditRoller>();
	}

	static GameObject Child (GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// The parent setter appends the child, so the order of calls fixes the child indexes.
		child.transform.parent = parent.transform;
		return child;
	}

	static ButtonBehaviour Button (GameObject parent, string name)
	{
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider2D>();
		// OnEvent is set before ButtonBehaviour's Awake.
		return button.AddComponent<ButtonBehaviour>(b => b.OnEvent = new UnityEvent());
	}
}
