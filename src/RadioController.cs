/*
 * Plays background clips by index, and an index past the list is ignored. It keeps its AudioSource
 * volume at 0 or 1 to follow Manager's mute setting, subscribing in Start and unsubscribing on
 * destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class RadioController : MonoBehaviour
{
	public List<AudioClip> backgroundMusic;

	void MutedSoundChange() {
		if (Manager.Instance.soundMuted)
		{
			audio.volume = 0;
		}
		else
		{
			audio.volume = 1;
		}
	}

	void OnDestroy() {
		Manager.Instance.mutedSoundChange -= MutedSoundChange;
	}
	
	// Use this for initialization
	void Start ()
	{
		Manager.Instance.mutedSoundChange += MutedSoundChange;
		MutedSoundChange();
	}

	public void PlaySong(int idx)
	{
		if (backgroundMusic.Count > idx)
		{
			audio.clip = backgroundMusic[idx];
			audio.Play();
		}
	}
}
