// Stand-in for the Flurry analytics plug-in: it starts a session with the Android key (the game is
// built for Android) and prints it; nothing is sent anywhere.
using UnityEngine;

namespace Analytics
{
	public static class FlurryAndroid
	{
		public static bool logEnabled;
		public static void SetLogEnabled(bool enabled) { logEnabled = enabled; }
	}

	/// <summary>Made on first use, on an object of its own that scene loads keep.</summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour, new()
	{
		static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject holder = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(holder);
					_instance = holder.AddComponent<T>();
				}
				return _instance;
			}
		}
	}

	public class Flurry : MonoSingleton<Flurry>
	{
		public string sessionKey { get; private set; }

		public void StartSession(string iosKey, string androidKey)
		{
			sessionKey = androidKey;
			Engine.Say($"analytics session started with key {androidKey}");
		}
	}
}
