using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The guide text on the GameManager.
/// </summary>
public class Guide : MonoBehaviour
{
	public static Guide Instance;
	private Text _text;

	void Awake ()
	{
		Instance = this;
		_text = GetComponent<Text>();
	}

	public void PermaChangeTo (string text, int fontSize)
	{
		_text.text = text;
		_text.fontSize = fontSize;
	}

	/// <summary>
	/// Shows the text for that many seconds, then clears it. A score is posted to the leaderboard.
	/// </summary>
	public IEnumerator ChangeTo (string text, int fontSize, float seconds, int score = 0)
	{
		if (score > 0)
		{
			transform.parent.GetComponent<GooglePlayManager>().PostScore(score);
		}
		PermaChangeTo(text, fontSize);
		yield return new WaitForSeconds(seconds);
		PermaChangeTo(string.Empty, fontSize);
	}
}
