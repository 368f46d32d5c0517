// Stand-in for Unity Ads (UnityEngine.Advertisements): supported, and ready once initialised; Show prints the ad,
// which plays for AdLength seconds of game time and then closes, reporting Finished to the result callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions { public Action<ShowResult> resultCallback; }

	public static class Advertisement
	{
		const float AdLength = 15;
		static bool initialized;
		static ShowOptions playing;
		static float endTime;
		public static bool isSupported { get { return true; } }
		public static bool allowPrecache;
		public static void Initialize(string appId, bool testMode) { initialized = true; }
		public static bool isReady(string zoneId) { return initialized; }
		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("unity ads: video ad shown");
			playing = options ?? new ShowOptions();
			endTime = Time.time + AdLength;
			Engine.beforeFrame -= Close; Engine.beforeFrame += Close;
		}
		// 再生時間が過ぎたら閉じて結果を返す
		static void Close()
		{
			if (playing == null || Time.time < endTime) return;
			ShowOptions options = playing;
			playing = null;
			Console.WriteLine("unity ads: video ad closed");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
