/*
 * Holds the sound and scare toggles, which other components read through the static Instance set
 * in Start. Switching sound stops or restarts the menu theme and shows or hides the Image under
 * child 3, child 0; the scare toggle uses child 3, child 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOptions : MonoBehaviour {

	private bool _soundOn = true;
	private bool _scareOn = true;

	private Coroutine _flashGhost, _moveghost;

	public static GameOptions Instance;

	void Start()
	{
		Instance = this;
	}

	public void SwitchSound()
	{
		_soundOn = !_soundOn;
		
		if (!_soundOn)
		{	
			SoundManager.Instance.StopSoundOf((int)SoundData.MainMenuTheme);
			transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Image>().enabled = false;
		}
		else
		{
			SoundManager.Instance.PlaySoundFor((int)SoundData.MainMenuTheme);
			transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Image>().enabled = true;
		}	
	}

	public void SwitchScare ()
	{
		_scareOn = !_scareOn;
		transform.GetChild(3).GetChild(1).GetChild(0).GetComponent<Image>().enabled = _scareOn;
	}

	public bool ScareOn()
	{
		return _scareOn;
	}
	
	public bool SoundOn()
	{
		return _soundOn;
	}

	public void CancelOption ()
	{
		LinkManager.Instance.ShowOption();
	}
}
