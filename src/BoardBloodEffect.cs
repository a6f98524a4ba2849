/*
 * Flashes the blood light under the board. BloodGlow swaps in the shadow material, ramps the light
 * from normalValue up to flashValue and back down over about 0.9 seconds each way, then restores
 * the default material.
 */
using UnityEngine;
using System.Collections;

public class BoardBloodEffect : MonoBehaviour {
	
	public Material DefaultSprite, SpriteShadow;
	
	private Light _bloodLight;
	private SpriteRenderer _boardBlood;
	
	// Use this for initialization
	void Start () 
	{
		_bloodLight = transform.GetChild(0).GetComponent<Light>();
		_boardBlood = GetComponent<SpriteRenderer>();
	}

	public IEnumerator BloodGlow(float normalValue, float flashValue)
	{
		_boardBlood.material = SpriteShadow;
		float timeStarted = Time.time;
		
		// The null check ends the loop if the light is destroyed mid-flash. Lerp clamps t at 1, so
		// intensity lands exactly on flashValue and the loop exits.
		while (_bloodLight != null && _bloodLight.intensity < flashValue)
		{
			_bloodLight.intensity = Mathf.Lerp(normalValue,flashValue,(Time.time - timeStarted) / 0.9f);
			yield return null;
		}
		
		timeStarted = Time.time;
		
		while (_bloodLight != null && _bloodLight.intensity > normalValue)
		{
			_bloodLight.intensity = Mathf.Lerp(flashValue, normalValue,(Time.time - timeStarted) / 0.9f);
			yield return null;
		}
		
		_boardBlood.material = DefaultSprite;
	}
}
