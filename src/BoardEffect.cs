/*
 * Moves the game board and its blood overlay together. DropBoard pauses the background animation,
 * plays a gong, slides both to the origin over 0.3 s, shakes the camera and plays the impact sound
 * once near the bottom, then waits 0.7 s. LiftBoard plays its sound, waits 0.5 s, then slides both
 * up to y 26 over 0.6 s.
 */
using UnityEngine;
using System.Collections;

public class BoardEffect : MonoBehaviour {

	private CameraController _camera;
	public GameObject Blood;
	public GameObject Background;
	
	void Awake ()
	{
		_camera = Camera.main.transform.GetComponent<CameraController>();
	}

	public IEnumerator DropBoard ()
	{
		Vector3 desiredPosition = new Vector3(0,0,0);

		Vector3 startPosition = transform.position;
		bool played = false;
		Background.GetComponent<SpineAnimationBehaviour>().pauseAnimation();
		if (GameOptions.Instance.SoundOn())
		{
		SoundManager.Instance.PlaySoundFor((int) SoundData.GongSound);			
		}
		float startTime = Time.time;
		// The loop ends because Lerp clamps t at 1 and lands exactly on desiredPosition. The blood
		// follows the same path, so it stays aligned with the board.
		while (transform.position != desiredPosition)
		{
			transform.position = Vector3.Lerp(startPosition, desiredPosition, (Time.time-startTime) / 0.3f);
			Blood.transform.position = Vector3.Lerp(startPosition, desiredPosition, (Time.time-startTime) / 0.3f);
			// Fires once, when the board comes within 1.2 units of the target; a drop from y 26
			// triggers just before it lands.
			if (transform.position.y - desiredPosition.y < 1.2f && !played)
			{
				StartCoroutine(_camera.ScreenShake(0.35f, 10));
				if (GameOptions.Instance.SoundOn())
				{
					SoundManager.Instance.PlaySoundFor((int) SoundData.DropBoard);	
				}
				played = true;
			}
			yield return null;
		}
		yield return new WaitForSeconds(0.7f);
	}

	public IEnumerator LiftBoard ()
	{
		Vector3 desiredPosition = new Vector3(0,26,0);
		Vector3 startPosition = transform.position;
		if (GameOptions.Instance.SoundOn())
		{
			SoundManager.Instance.PlaySoundFor((int) SoundData.LiftBoard);	
		}
		yield return new WaitForSeconds(0.5f);
		float startTime = Time.time;
		while (transform.position != desiredPosition)
		{
			transform.position = Vector3.Lerp(startPosition, desiredPosition, (Time.time-startTime) / 0.6f);
			Blood.transform.position = Vector3.Lerp(startPosition, desiredPosition, (Time.time-startTime) / 0.6f);
			yield return null;
		}
	}
}
