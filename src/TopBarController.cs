/*
 * Keeps one persistent top bar that slides down from above the screen and bounces back up, showing
 * coins, character name and a mute icon. Show and Hide run HOTween position tweens. During a
 * tween, ShowStep keeps the bar centred horizontally through the update hook, and Update does the
 * same the rest of the time. Show starts the coin and name coroutines once; coRoutinesRunning is
 * cleared on hide and on level load so the next Show starts them again.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class TopBarController : MonoBehaviour {
	
	public TopBarCoins topBarCoins;
	
	public TopBarCharacter topBarCharacter;
	
	public TopBarControllerStatus status;
	
	public GameObject muteIconSpriteOn;
	public GameObject muteIconSpriteOff;
	
	public GameObject barBG;
	
	public Camera useCamera;
	public Vector3 hidePos;
	
	public static TopBarController sharedTopBar;
	
	private Action currentCallback;
	
	private bool animating;
	
	private bool coRoutinesRunning;
	
	private void OnLevelWasLoaded(int level)
	{
		// Lets the next Show start the display coroutines again.
		coRoutinesRunning = false;
	}
	
	private void Start()
	{
		if(TopBarController.sharedTopBar != null)
		{
			Destroy(gameObject);
			return;
		}
		
		sharedTopBar = this;
		
		useCamera.transform.position = new Vector3(0f, 0f, -9f);
		
		Vector3 pos = useCamera.ViewportToWorldPoint(new Vector3(0f, 1f, 0f));
		
		// Raising the top-left viewport point by the bar's full height parks the bar just above
		// the visible area, and that spot becomes hidePos.
		pos.y += barBG.renderer.bounds.extents.y * 2f;
		pos.z = transform.position.z;
		
		transform.position = pos;
		
		hidePos = pos;
		
		DontDestroyOnLoad(useCamera.gameObject);
		
		RefreshMuteIcon();
	}
	
	private void CoinsTap()
	{
		Application.LoadLevel("Store");
	}
	
	public void RefreshMuteIcon()
	{
		muteIconSpriteOn.SetActive(Singleton<Manager>.Instance.soundMuted);
		muteIconSpriteOff.SetActive(!Singleton<Manager>.Instance.soundMuted);
	}
	
	private void MuteToggle()
	{
		Singleton<Manager>.Instance.soundMuted = !Singleton<Manager>.Instance.soundMuted;
		
		if(SunburstController.sharedSunburst != null)
		{
			// Updates the sunburst volume to match the flag right away, without waiting for
			// StartIfNessecary.
			SunburstController.sharedSunburst.audio.volume = Singleton<Manager>.Instance.soundMuted?0:1;
		}
		
		sharedTopBar.RefreshMuteIcon();
	}
	
	private void ChangeCharacter()
	{
		Application.LoadLevel("CharacterSelector");
	}
	
	private void Update()
	{
		if(!animating)
		{
			ShowStep();
		}
	}
	
	private void ShowStep()
	{
		Vector3 pos = transform.position;
		
		pos.x = useCamera.ViewportToWorldPoint(new Vector3(0.5f, 0f, 0f)).x;
		
		transform.position = pos;
	}
	
	private void HideComplete()
	{
		status = TopBarControllerStatus.Hidden;
		// Deactivating the object stops its coroutines, which is why the flag is reset here.
		gameObject.SetActive(false);
		coRoutinesRunning = false;
		animating = false;
	}
	
	private void Callback()
	{
		status = TopBarControllerStatus.Shown;
		// The callback is cleared after it runs so that a later Show without one does not repeat
		// it.
		if(currentCallback != null)
		{
			currentCallback();
			currentCallback = null;
		}
		
		animating = false;
	}
	
	private void RunCoRoutines()
	{
		if(coRoutinesRunning) return;
		
		StartCoroutine(topBarCoins.Check());
		StartCoroutine(topBarCharacter.Check());
		
		coRoutinesRunning = true;
	}
	
	public void Show(Action callback = null)
	{
		// Nothing is shown until save data with a selected character exists, and in that case the
		// callback is dropped.
		if(Singleton<Manager>.Instance.data == null || (Singleton<Manager>.Instance.data != null && Singleton<Manager>.Instance.data.character == null))
		{
			return;
		}
		
		// Already shown: the callback still runs.
		if(status == TopBarControllerStatus.Shown)
		{
			if(callback != null)
			{
				callback();
			}
			return;
		}
		
		gameObject.SetActive(true);
		
		// Status becomes Shown only in Callback, so a second Show before this tween ends replaces
		// the pending callback.
		currentCallback = callback;
		
		animating = true;
		
		Vector3 pos = useCamera.ViewportToWorldPoint(new Vector3(0f, 1f, 0f));
		
		// The target x is 0, but ShowStep overrides x with the viewport centre on every update.
		HOTween.To(gameObject.transform, 0.5f, new TweenParms().Prop("position", new Vector3(0f, pos.y, transform.position.z)).OnComplete(Callback).OnUpdate(ShowStep));
		
		RunCoRoutines();
	}
	
	public void Hide()
	{
		if(status == TopBarControllerStatus.Hidden) return;
		
		animating = true;
		HOTween.To(gameObject.transform, 0.5f, new TweenParms().Prop("position", hidePos).OnComplete(HideComplete).Ease(EaseType.EaseOutBounce).OnUpdate(ShowStep));
	}
}
