using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Plays a ghost jump-scare. Activate brings the sprite to the front, starts the zoom, vibrates the
/// device, plays the ghost's sound chosen by GhostIndex and shakes the camera. It then sets the
/// camera's z to 10 while the Text at child 1 of the GameText object shows for two seconds,
/// restores the camera and shows an ad. Update reports ghost achievements for a touch made during
/// the shake.
/// </summary>
public class GhostFX : MonoBehaviour
{
    private bool _activated;
    private CameraController _camera;
	private GooglePlayManager _playServ;
	[HideInInspector]
	public bool PlayerWin;
	public int GhostIndex;

    void Awake()
    {
        _camera = Camera.main.GetComponent<CameraController>();
		_playServ = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GooglePlayManager>();
    }

    public IEnumerator Activate()
    {
        _activated = true;
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		sprite.sortingOrder = 3;
        sprite.color = Color.white;
        StartCoroutine(Zoom());

        Handheld.Vibrate();
		if (GameOptions.Instance.SoundOn())
		{
			// Only indices 0 and 1 have sounds; any other value plays nothing.
			switch(GhostIndex)
			{
				case 0:
					SoundManager.Instance.PlaySoundFor((int)SoundData.Ghost1);	
					break;
				case 1:
					SoundManager.Instance.PlaySoundFor((int)SoundData.Ghost2);	
					break;
			}
		}
        // Each of the 65 shakes waits at least one frame, so the scare lasts at least 65 frames.
        yield return StartCoroutine(_camera.ScreenShake(0.26f, 65));
        _activated = false;
        Vector3 originalPosition = Camera.main.transform.position;
        Camera.main.transform.position = new Vector3(originalPosition.x, originalPosition.y,10);
        // Sorting order -1 sends the ghost behind the other sprites once the scare ends.
        sprite.sortingOrder = -1;
        yield return StartCoroutine(ShowHaunted());
        Camera.main.transform.position = originalPosition;
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<ApplicationManager>().ShowAds();
    }

	IEnumerator ShowHaunted() 
	{
		GameObject.FindGameObjectWithTag("GameText").transform.GetChild(1).GetComponent<Text>().enabled = true;
		yield return new WaitForSeconds(2);
		GameObject.FindGameObjectWithTag("GameText").transform.GetChild(1).GetComponent<Text>().enabled = false;
	}

    public IEnumerator Zoom()
    {
		Vector3 desiredSize = new Vector3(2.05f, 2.05f, 1);
        Vector3 startSize = transform.localScale;
        float startTime = Time.time;
        // Ends when Lerp reaches t = 1 at 1.2 seconds and lands exactly on a scale of 2.05.
        while (transform.localScale != desiredSize)
        {
            transform.localScale = Vector3.Lerp(startSize, desiredSize, (Time.time - startTime) / 1.2f);
            yield return null;
        }
    }
	
	void Update()
	{
		// _activated is true only during the shake. A touch then reports achievements once, on
		// the frame it begins.
		if (_activated && Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			_playServ.UnlockAndReveal("ghost");
			_playServ.IncrementSingleOfType("KA");
		}
	}
}
