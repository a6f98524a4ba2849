/*
 * Scrolls the credits down to y -562 over 20 seconds after a one-second delay. It then lowers the
 * fader's Credits state and asks LinkManager to load the main menu. A click or touch in Update
 * ends the roll early through the same exit.
 */
using UnityEngine;
using System.Collections;

public class CreditRoller : MonoBehaviour 
{

	ApplicationManager _appMang;
	Fading _fader;
	
	void Awake () 
	{
		_appMang = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ApplicationManager>();
		_fader = _appMang.GetFader();
	}

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(RollCredits());
	}
	
	IEnumerator RollCredits ()
	{
		yield return new WaitForSeconds(1);
		// Only y changes, and the loop tests y alone, so it ends when Lerp reaches exactly -562.
		Vector3 desiredPosition = new Vector3(transform.position.x, -562,transform.position.z);
		Vector3 startPosition = transform.position;
		float timeStarted = Time.time;
		while (transform.position.y > desiredPosition.y)
		{
			transform.position = Vector3.Lerp(startPosition,desiredPosition,(Time.time-timeStarted) / 20);
			yield return null;
		}
		enabled = false;
        _fader.ShowCredits(false);
        StartCoroutine(LinkManager.Instance.WaitToLoad((int) SceneIndex.MainMenuScene));
    }

	void Update ()
	{
		// A click or touch skips straight to the same exit as the finished roll, once.
		if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
		{
			StopAllCoroutines();
			enabled = false;
			_fader.ShowCredits(false);
			StartCoroutine(LinkManager.Instance.WaitToLoad((int) SceneIndex.MainMenuScene));
		}
	}
}
