/// <summary>
/// The game's sounds, in the order of SoundManager's sources. MainMenuTheme to IngameTheme is the
/// music that ApplicationManager.ReloadScene stops, so the three themes stand together.
/// </summary>
public enum SoundData
{
	MainMenuTheme,
	FootstepTheme,
	IngameTheme,
	GongSound,
	DropBoard,
	LiftBoard,
	Ghost1,
	Ghost2,
}
