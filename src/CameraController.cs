/*
 * Runs the game scene's opening sequence. The camera Animator plays for 4 seconds, then it is
 * disabled and the camera snaps back to its start position. Footsteps then give way to the in-game
 * theme, the board drops, and only after that is the InputManager enabled. ScreenShake is shared
 * by the board drop and the ghost effects.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour 
{
    private Vector3 _originalPosition;
    public GameObject Grid;

    public GameObject Input;

    void Awake()
    {
		_originalPosition = Camera.main.transform.position;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitToStart());
    }

	private IEnumerator WaitToStart ()
   	{
	    yield return new WaitForSeconds(4);
	    GetComponent<Animator>().enabled = false;
	    Camera.main.transform.position = _originalPosition;
	    SoundManager.Instance.StopSoundOf((int) SoundData.FootstepTheme);
	    if (GameOptions.Instance.SoundOn())
	    {
		    SoundManager.Instance.PlaySoundFor((int)SoundData.IngameTheme);	    			    	
	    }
	    yield return StartCoroutine(Grid.GetComponent<BoardEffect>().DropBoard());
	    Input.GetComponent<InputManager>().enabled = true;
    }

	//Board drops shake screen

	public IEnumerator ScreenShake(float distance, int shakeTimes)
    {
        int timeShaked = 0;
        Vector3 initialPosition = transform.position;

        while (timeShaked < shakeTimes)
        {
            // Offsets add up across iterations and are undone only at the end, when the saved
            // position is restored; any other camera move made during a shake is overwritten.
            transform.localPosition += Random.insideUnitSphere * distance;
            timeShaked++;
            yield return new WaitForSeconds(0.0001f);
        }

        transform.position = initialPosition;

    }
}
