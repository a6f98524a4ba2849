/*
 * Starts the Appodeal SDK at launch with the key set in the inspector, turning on auto-caching for
 * ad type 2 first.
 */
using UnityEngine;
using AppodealAds.Unity.Api;

public class AppodealManager : MonoBehaviour {
	
	public string AppKey;
	
	void Start()
	{
		Appodeal.setAutoCache (2, true);
		Appodeal.initialize(AppKey,2);
	}
}
