/*
 * Holds the game-wide state that scenes share through the Manager singleton: run flags, score and
 * coins of the current run, the chosen level's JSON, the save data and the sound setting. Start
 * loads the save, sets densityScale and creates the AdsManager, and each application pause writes
 * the save back. LoadLevel checks the save's unlock state before switching to the game scene. The
 * Facebook and OpenKit helpers run a callback once a login exists. Every analytics event carries
 * the same segmentation, built from the current state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using ExtensionMethods;
using com.talnero.Zigzag;
using OpenKit;

public class Manager : Singleton<Manager> {
	public const string bundleID = "co.jalmezo.lined";
	public float densityScale = 1f;

	/// <summary>
	/// Run flags reset by PlayerController at each game scene start and read by other scripts every
	/// frame.
	/// </summary>
	public bool isBegan;
	public bool isGameOver;
	public bool reachedFinish;
	public bool isPaused;
	public delegate void MuteSoundChange();
	/// <summary>
	/// Called after every write to soundMuted so listeners can apply the new setting.
	/// </summary>
	public MuteSoundChange mutedSoundChange;
	public AdsManager adsManager;
	public int score;
	public int coins;
	public int currentLevelNumber;
	public string currentLevelJSON;
	public string currentLeaderBoardID;
	public string currentGameCenterLeaderBoardID;
	public SaveData data;
	public SimpleJSON.JSONNode currentParsedLevelJSON;
	/// <summary>
	/// Callback waiting for a Facebook login started by FacebookLoginIfNeeded; a second call made
	/// before the first login returns replaces it.
	/// </summary>
	System.Action currentFBCallback;
	public string FBPermissions = "publish_actions,publish_stream";
	public static string CHARACTER_PATH = Application.persistentDataPath + "/player_0.png";
	
	protected Manager ()
	{ 
	}
	
	/// <summary>
	/// Persisted in PlayerPrefs under "MuteSound" as 1 or 0, and an unset key reads as not muted.
	/// </summary>
	public bool soundMuted {
		get {
			return PlayerPrefs.GetInt("MuteSound", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt("MuteSound", value ? 1: 0);
			if (mutedSoundChange != null) {
				mutedSoundChange();
			}
		}
	}
	
	/// <summary>
	/// True when the current level has no record or its stored score is not above this run's score,
	/// so a tie counts as a new high score.
	/// </summary>
	public bool newHiscore 
	{
		get
		{
			Level level = Manager.Instance.data.GetLevelForNumber(Manager.Instance.currentLevelNumber);
			if (level != null && level.score > Manager.Instance.score)
			{
				return false;
			}
			
			return true;
		}
	}
	
	/// <summary>
	/// A completed incentivized ad adds 2 to the saved coin total; other states change nothing.
	/// </summary>
	void AdDisplayListener (string adState, string tag) {
		if(adState == "incentivized_result_complete" && Manager.Instance.data != null)
		{
			Manager.Instance.data.totalCoins += 2;
		}
		
		if (adState == "incentivized_result_incomplete"){}
	}
	
	/// <summary>
	/// Lowers the volume by the elapsed seconds each frame, so a source at volume 1 falls silent in
	/// about one second; it then stops the source, restores volume 1 and runs the callback if one
	/// is given.
	/// </summary>
	public IEnumerator FadeOutMainMenuMusic(AudioSource audio, System.Action callback) {
		
		float t = audio.volume;
		
		while(t > 0f)
		{
			t -= Time.deltaTime;
			audio.volume = t;
			yield return new WaitForEndOfFrame();
		}
		
		audio.Stop();
		audio.volume = 1f;
		
		if(callback != null)
		{
			callback();
		}
	}
	
	/// <summary>
	/// Rounds up to a power of two by spreading the highest set bit of n-1 into all lower bits and
	/// adding one: 5 becomes 4, then 7, then 8; 8 stays 8; 0 returns 0.
	/// </summary>
	public int NextLargestPOT (int n) {
		n--;
		n |= n >> 1;
		n |= n >> 2;
		n |= n >> 4;
		n |= n >> 8;
		n |= n >> 16;
		n++;
		
		return n;
	}
	
	public void LoadLevel(int levelNumber)
	{
		// A level the save reports as locked is ignored.
		if(Manager.Instance.data.HasUnLockedLevel(levelNumber))
		{
			Manager.Instance.PostDefaultEvent("Selected level " + levelNumber);
			Manager.Instance.currentLevelNumber = levelNumber;
			// An unlocked level has its TextAsset "Levels/level" plus the number: a finish only
			// unlocks a next level whose file is there.
			Manager.Instance.currentLevelJSON = (Resources.Load("Levels/level" + levelNumber, typeof(TextAsset)) as TextAsset).text;
			AutoFade.LoadLevel("Game", 1f, 0.5f, Color.black);
			// The menu music fades out while the fade to the game scene runs.
			StartCoroutine(FadeOutMainMenuMusic(SunburstController.sharedSunburst.audio, null));
		}		
	}
	
	public bool NoInternet(){
		return Application.internetReachability == NetworkReachability.NotReachable;
	}
	
	/// <summary>
	/// Segmentation attached to every PostDefaultEvent; the unlocked count covers stored level
	/// records only.
	/// </summary>
	public Dictionary<string, string> getDefaultSegmentation() {
		Dictionary<string, string> parms = new Dictionary<string, string>();
		if (Manager.Instance.data != null) {
			parms.Add("Unlocked Levels", Manager.Instance.data.levels.FindAll(l => !l.isLocked ).Count + "");
		}
		
		parms.Add("Logged in with Facebook", FB.IsLoggedIn ? "Yes" : "No");
		
		parms.Add("Logged in with OpenKit", OpenKit.OKUser.GetCurrentUser() != null ? "Yes" : "No");
		parms.Add("Screen resolution", Screen.width + "x" + Screen.height);
		parms.Add("Has working internet", Manager.Instance.NoInternet() ? "No" : "Yes");
		parms.Add("Display DPI", Screen.dpi + "");
		
		return parms;
	}
	
	/// <summary>
	/// Projects the eight corners of the renderer's world bounds to screen space and takes their
	/// min and max. It then flips y, because screen points start at the bottom while the Rect
	/// starts at the top: min (10,20) and max (110,70) on a 480-high screen give Rect(10, 410, 100,
	/// 50).
	/// </summary>
	public static Rect GUIRectWithObject(GameObject go, Camera camera = null)
	{
			if(camera == null)
			{
				camera = Camera.main;
			}
		
	        var v3Center = go.renderer.bounds.center;
	        var v3Extents = go.renderer.bounds.extents;
	        Vector2[] aScreenRect = {
	            camera.WorldToScreenPoint(new Vector3(v3Center.x-v3Extents.x,v3Center.y-v3Extents.y,v3Center.z-v3Extents.z)),
	            camera.WorldToScreenPoint(new Vector3(v3Center.x+v3Extents.x,v3Center.y-v3Extents.y,v3Center.z-v3Extents.z)),
	            camera.WorldToScreenPoint(new Vector3(v3Center.x-v3Extents.x,v3Center.y-v3Extents.y,v3Center.z+v3Extents.z)),
	            camera.WorldToScreenPoint(new Vector3(v3Center.x+v3Extents.x,v3Center.y-v3Extents.y,v3Center.z+v3Extents.z)),
	            camera.WorldToScreenPoint(new Vector3(v3Center.x-v3Extents.x,v3Center.y+v3Extents.y,v3Center.z-v3Extents.z)),
	            camera.WorldToScreenPoint(new Vector3(v3Center.x+v3Extents.x,v3Center.y+v3Extents.y,v3Center.z-v3Extents.z)),
	            camera.WorldToScreenPoint(new Vector3(v3Center.x-v3Extents.x,v3Center.y+v3Extents.y,v3Center.z+v3Extents.z)),
	            camera.WorldToScreenPoint(new Vector3(v3Center.x+v3Extents.x,v3Center.y+v3Extents.y,v3Center.z+v3Extents.z)),
	        };
	        
			var v2Min = aScreenRect[0];
	        var v2Max = aScreenRect[0];
	
	        foreach (var v2 in aScreenRect)
	        {
			
	            v2Min = Vector2.Min(v2Min, v2);
	            v2Max = Vector2.Max(v2Max, v2);
	        }

	        return new Rect(v2Min.x, Screen.height - (v2Min.y + (v2Max.y - v2Min.y)), v2Max.x - v2Min.x, v2Max.y - v2Min.y);
	}
	
	public void PostDefaultEvent(string key) {
		// Any failure while building or posting the event is swallowed, so analytics never
		// interrupts the caller.
		try {
			CountlyEvent event_ = new CountlyEvent();
			event_.Key = key;
			event_.Count = 1;
			event_.Segmentation = Manager.Instance.getDefaultSegmentation();
			Countly.Instance.PostEvent(event_);
		} catch {
			
		}
	}

	void FacebookDidLogin(FBResult result) 
	{
		// The pending callback runs only if the login succeeded, and it is cleared either way.
		if(currentFBCallback != null)
		{
			if(FB.IsLoggedIn)
			{
				currentFBCallback();
			}
			currentFBCallback = null;
		}
	}

	public void FacebookLoginIfNeeded(System.Action callback)
	{
		if(FB.IsLoggedIn)
		{
			callback();
		}
		else
		{
			currentFBCallback = callback;
			FB.Login(Manager.Instance.FBPermissions, FacebookDidLogin);
		}
	}
	
	public void LoginIfNeeded(System.Action callback)
	{
		if(OKUser.GetCurrentUser() == null)
		{
			// The callback is handed to OpenKit as the dismiss callback of its login screen.
			OKManager.ShowLoginToOpenKitWithDismissCallback(callback);
		}
		else
		{
			callback();
		}
	}
	
	void Start () {
		// Set before SaveLoad.Load so that it is already in effect for the load.
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		SaveLoad.Load();
		// Scale is the DPI relative to 130: a device reporting 0 DPI gets 1, and a 260-DPI screen
		// gets 2.
		densityScale = ((Screen.dpi == 0 ? 130f : Screen.dpi) / 130f);
		adsManager = new AdsManager();
	}
	
	void OnApplicationPause()
	{
		// Saves whenever Unity sends the pause message.
		SaveLoad.Save();
	}
}
