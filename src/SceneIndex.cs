/// <summary>
/// Build indexes of the scenes. Scene 0 holds the GameManager and is left for the main menu at start.
/// </summary>
public enum SceneIndex
{
	MainMenuScene = 1,
	GameScene = 2,
	CreditsScene = 3,
	FlashbackScene = 4,
}
