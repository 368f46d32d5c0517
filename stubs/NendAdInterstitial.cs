// Stand-in for the Nend interstitial ad plug-in: keeps whether an ad is loaded and prints what it would show.
using System;

public class NendAdInterstitial
{
	public static readonly NendAdInterstitial Instance = new NendAdInterstitial();
	string spot;
	public void Load(string apiKey, string spotId) { spot = spotId; }
	public void Show() { Console.WriteLine(spot == null ? "nend: no ad loaded" : "nend: interstitial ad " + spot); }
}
