using UnityEngine;
using Analytics;

/// <summary>
/// Starts the analytics session.
/// </summary>
public class FlurryManager : MonoBehaviour 
{
	public string AndroidKey;
	public string iOSKey;
	// Use this for initialization
	void Start () 
	{
		FlurryAndroid.SetLogEnabled(true);
        // StartSession takes the iOS key first and the Android key second.
        MonoSingleton<Flurry>.Instance.StartSession(iOSKey, AndroidKey);
	}
}
