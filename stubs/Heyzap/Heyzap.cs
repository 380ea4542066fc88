// Stand-in for the Heyzap ads SDK (not rebuilt): shows no ad, but tells the listener one was shown and hidden so the game goes on.
using System;
using System.Collections.Generic;

public static class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 0;
	public static void start(string publisherId, int flags) { Console.WriteLine("[Heyzap] started"); }
}

// Shared by both ad kinds; T gives each kind its own listener.
public class HZAd<T> {
	public delegate void AdDisplayListener(string adState, string adTag);
	static AdDisplayListener listener;
	public static void setDisplayListener(AdDisplayListener l) { listener = l; }
	protected static void Display(string kind, string tag) {
		Console.WriteLine("[Heyzap] " + kind + " ad " + tag);
		listener?.Invoke("show", tag);
		listener?.Invoke("hide", tag);
	}
}

public class HZVideoAd : HZAd<HZVideoAd> {
	static readonly HashSet<string> fetched = new HashSet<string>();
	public static void fetch(string tag) { fetched.Add(tag); }
	public static bool isAvailable(string tag) { return fetched.Contains(tag); }
	public static void show(string tag) { Display("video", tag); }
}

public class HZInterstitialAd : HZAd<HZInterstitialAd> {
	public static void show(string tag) { Display("interstitial", tag); }
}
