// Stand-in for the Countly analytics SDK (not rebuilt): prints each event instead of sending it.
using System;
using System.Collections.Generic;
using System.Linq;

public class CountlyEvent {
	public string Key;
	public int Count;
	public Dictionary<string, string> Segmentation;
}

public class Countly {
	public static readonly Countly Instance = new Countly();
	public void PostEvent(CountlyEvent e) {
		Console.WriteLine("[Countly] " + e.Key + " x" + e.Count + " {" + string.Join(", ", e.Segmentation.Select(p => p.Key + "=" + p.Value)) + "}");
	}
}
