/*
 * Drives a burst effect from audio playback. StartIfNessecary starts the audio and builds a
 * schedule of sample positions. Each Update calls CheckSunBurst, which spawns a scaled, rotating
 * copy of sunburst whenever playback passes the next scheduled position. A spawned burst is kept
 * in bursts until its scale tween ends; then its renderer is hidden and a coroutine destroys it
 * three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class SunburstController : MonoBehaviour {
	public int currentTime;
	
	public GameObject sunburst;
	
	public float speed;
	
	public List<SunburstTimeTick> ticks;
	
	public List<GameObject> bursts;
	
	private List<SunburstTimeTick> ticksCopy;
	
	public static SunburstController sharedSunburst;

	public void StartIfNessecary()
	{
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		
		if(Singleton<Manager>.Instance.soundMuted)
		{
			audio.volume = 0f;
		}
		
		if(!audio.isPlaying)
		{
			audio.Play();
			
			// The schedule is rebuilt only when playback starts here: sixteen ticks at multiples
			// of 164000 samples (0, 164000, … 2460000), with a copy kept for refills.
			ticks.Clear();
			
			for(int i = 0; i < 16; i++)
			{
				SunburstTimeTick t = new SunburstTimeTick();
				t.samples = 164000 * i;
				
				ticks.Add(t);
			}
			
			ticksCopy = new List<SunburstTimeTick>(ticks);
		}
	}

	private void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	private void TickAnimationComplete1(TweenEvent te)
	{
		if(!gameObject.activeSelf)
		{
			return;
		}
		
		GameObject go = te.parms[0] as GameObject;
		go.renderer.enabled = false;
		
		StartCoroutine(TickAnimationComplete2(go));
	}
	
	private IEnumerator TickAnimationComplete2(GameObject go)
	{
		yield return new WaitForSeconds(3f);
		
		bursts.Remove(go);
		Destroy(go);
	}
	
	private void CheckSunBurst()
	{	
		// If the playback position drops below the last reading, as when the clip restarts, the
		// schedule is refilled from ticksCopy so the bursts repeat.
		if(audio.timeSamples < currentTime && currentTime > 0)
		{
			ticks = new List<SunburstTimeTick>(ticksCopy);
		}
		
		currentTime = audio.timeSamples;
		
		if(ticks.Count > 0 && currentTime > ticks[0].samples)
		{
			if(ticks.Count == 0) return;
			
			ticks.RemoveAt(0);
			
			// The tick is consumed even when muted, so no burst is held back for later.
			if(Singleton<Manager>.Instance.soundMuted) return;
			
			GameObject go = Instantiate(sunburst) as GameObject;
			go.transform.parent = transform;
			
			bursts.Add(go);
			
			ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>();
			
			foreach(ParticleSystem ps in pss)
			{
				ps.enableEmission = true;
			}
			
			HOTween.To(go.transform, 0.4f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 1f)).OnComplete(TickAnimationComplete1, go));
		}
	}

	private void Update()
	{
		Vector3 rot = transform.eulerAngles;
		rot.z += speed * Time.deltaTime;
		
		CheckSunBurst();
		
		// The same vector is applied as a relative rotation to the template and to every live
		// burst each frame.
		sunburst.transform.Rotate(rot);
		
		foreach(GameObject burst in bursts)
		{
		    burst.transform.Rotate(rot);
		}
	}
}
