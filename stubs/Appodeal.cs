// Stand-in for the Appodeal ad service: an ad type is loaded once it is initialised with auto-cache on.
// Showing one prints and counts it; no ad network is reached.
using UnityEngine;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		static int _autoCache, _initialized;
		public static int shown { get; private set; }

		internal static void Reset() { _autoCache = _initialized = shown = 0; }

		public static void setAutoCache(int adTypes, bool autoCache)
		{
			_autoCache = autoCache ? _autoCache | adTypes : _autoCache & ~adTypes;
		}

		public static void initialize(string appKey, int adTypes)
		{
			_initialized |= adTypes;
			Engine.Say($"ads initialised for type {adTypes} with key {appKey}");
		}

		public static bool isLoaded(int adTypes)
		{
			return adTypes != 0 && (_initialized & _autoCache & adTypes) == adTypes;
		}

		public static bool show(int adTypes)
		{
			if (!isLoaded(adTypes))
			{
				return false;
			}
			shown++;
			Engine.Say($"ad of type {adTypes} shown");
			return true;
		}
	}
}
