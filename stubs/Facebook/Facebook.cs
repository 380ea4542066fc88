// Stand-in for the Facebook SDK (a sign-in and posting service, not rebuilt): logs in at once and prints what would be posted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook {
	public enum HttpMethod { GET, POST, DELETE }
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
}

public class FBResult {
	public string Text, Error;
}

public static class FB {
	public static bool IsLoggedIn { get; set; }

	public static void Init(Facebook.InitDelegate onInitComplete) { onInitComplete(); }

	public static void Login(string scope, Facebook.FacebookDelegate callback) {
		IsLoggedIn = true;
		Console.WriteLine("[Facebook] login (" + scope + ")");
		callback(new FBResult());
	}

	/// <summary>
	/// Sends nothing: the callback gets an FBResult whose Text and Error are both null, at once,
	/// whereas the SDK answers a Graph API request later with its response.
	/// </summary>
	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, WWWForm formData) {
		string line = "[Facebook] API " + method + " " + query;
		foreach (object[] f in formData.files) line += " " + f[0] + "=" + f[2] + " (" + ((byte[])f[1]).Length + " bytes)";
		foreach (string[] f in formData.fields) line += " " + f[0] + "=" + f[1];
		Console.WriteLine(line);
		callback(new FBResult());
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource,
			string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, Facebook.FacebookDelegate callback) {
		Console.WriteLine("[Facebook] feed \"" + linkName + "\": " + linkDescription);
		if (callback != null) callback(new FBResult());
	}
}
