// Stand-in for Unity Ads (UnityEngine.Advertisements): supported, and ready once initialised; Show prints the ad.
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions { }

	public static class Advertisement
	{
		static bool initialized;
		public static bool isSupported { get { return true; } }
		public static bool allowPrecache;
		public static void Initialize(string appId, bool testMode) { initialized = true; }
		public static bool isReady(string zoneId) { return initialized; }
		public static void Show(string zoneId, ShowOptions options) { Console.WriteLine("unity ads: video ad shown"); }
	}
}
