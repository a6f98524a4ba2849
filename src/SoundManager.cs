using UnityEngine;

/// <summary>
/// Plays the game's sounds: one AudioSource per SoundData entry, in SoundData order.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;
	public AudioSource[] Sounds;
	private float[] _normalVolumes;

	void Awake ()
	{
		Instance = this;
		_normalVolumes = new float[Sounds.Length];
		for (int index = 0; index < Sounds.Length; index++)
		{
			_normalVolumes[index] = Sounds[index].volume;
		}
	}

	public void PlaySoundFor (int sound)
	{
		Sounds[sound].Play();
	}

	public void StopSoundOf (int sound)
	{
		Sounds[sound].Stop();
	}

	public void ReturnToNormalVolume (int sound)
	{
		Sounds[sound].volume = _normalVolumes[sound];
	}
}
