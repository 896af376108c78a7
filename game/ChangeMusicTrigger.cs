/*
 * Changes the background music when something enters this 2D trigger. It drives the MusicScript
 * and AudioSource that Start finds on the BackgroundMusic(Clone) object. Depending on its flags,
 * it swaps tracks with a fade out and fade in, sets the volume, or fades the music out. Setting
 * disactive turns the trigger off.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ChangeMusicTrigger : MonoBehaviour
{
	public AudioClip track;

	public float delay;

	public float volume;

	public MusicScript linkToMusicScript;

	public AudioSource musicSource;

	public bool changeTrack;

	public bool changeVolume;

	public bool muteTrack;

	public bool disableAfterChange;

	public bool disactive;

	public bool disableAfterOneFrame;

	public virtual void Start()
	{
		this.linkToMusicScript = (MusicScript)UnityEngine.GameObject.Find("BackgroundMusic(Clone)").GetComponent("MusicScript");
		this.musicSource = (AudioSource)UnityEngine.GameObject.Find("BackgroundMusic(Clone)").GetComponent("AudioSource");
		// With disableAfterOneFrame, the trigger switches itself off half a second after Start, so
		// only entries in that window have any effect.
		if (this.disableAfterOneFrame)
		{
			this.Invoke("Disable", 0.5f);
		}
	}

	public virtual void Disable()
	{
		this.disactive = true;
	}

	public virtual IEnumerator OnTriggerEnter2D()
	{
		if (!this.disactive)
		{
			if (this.changeTrack)
			{
				// When the requested track is already loaded, it only resumes playback instead of
				// fading out and reloading.
				if (this.musicSource.clip != this.track)
				{
					this.StartCoroutine_Auto(this.linkToMusicScript.FadeOutMusicTime(this.delay));
					yield return new UnityEngine.WaitForSeconds(this.delay);
					this.StartCoroutine_Auto(this.linkToMusicScript.LoadMusic(this.track, this.delay));
					this.StartCoroutine_Auto(this.linkToMusicScript.SetVolumeMusic(this.delay, this.volume));
					if (this.disableAfterChange)
					{
						this.disactive = true;
					}
				}
				else
				{
					this.linkToMusicScript.PlayMusic();
				}
			}
			if (this.changeVolume)
			{
				this.StartCoroutine_Auto(this.linkToMusicScript.SetVolumeMusic(this.delay, this.volume));
			}
			if (this.muteTrack)
			{
				this.StartCoroutine_Auto(this.linkToMusicScript.FadeOutMusicTime(this.delay));
			}
		}
	}

	public virtual void Main()
	{
	}
}
