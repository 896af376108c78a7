/*
 * Keeps one persistent music source, registered as GameClass.BackgroundMusic, and plays, fades and
 * stops it. fadeId is a shared counter. Every fade claims a new id and quits as soon as another
 * call bumps it, so only the latest play, stop or fade controls the volume. Fades lerp from the
 * current volume over their time and then set the final value.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MusicScript : MonoBehaviour {
	
	public AudioSource musicSource;
	public float volume = 1;
	public float fadeOutTime = 2;
	int fadeId;
	
	public virtual void Awake () {
		musicSource = (AudioSource)GetComponent(typeof(AudioSource));
		GameClass.BackgroundMusic = gameObject;
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Starts only after delay; the bump after the wait cancels any fade then running.
	/// </summary>
	public virtual IEnumerator LoadMusic (AudioClip clip, float delay) {
		yield return new WaitForSeconds(delay);
		fadeId++;
		musicSource.clip = clip;
		musicSource.volume = volume;
		musicSource.Play();
	}
	
	public virtual IEnumerator SetVolumeMusic (float delay, float vol) {
		// Stored at once, so a later PlayMusic or LoadMusic uses the new level even if this fade
		// is cut short.
		volume = vol;
		// This fade owns the id until any later call bumps fadeId; the loop then stops at its next
		// frame.
		int id = ++fadeId;
		float start = musicSource.volume;
		for(float i = 0; i < delay; i += Time.deltaTime) {
			if(id != fadeId) yield break;
			// For example, delay 2 from volume 1 to 0.5 gives 0.75 after one second.
			musicSource.volume = Mathf.Lerp(start, vol, i/delay);
			yield return null;
		}
		// Sets the exact target, since the loop ends on a frame before i reaches delay.
		if(id == fadeId) musicSource.volume = vol;
	}
	
	public virtual IEnumerator FadeOutMusicTime (float time) {
		int id = ++fadeId;
		float start = musicSource.volume;
		for(float i = 0; i < time; i += Time.deltaTime) {
			if(id != fadeId) yield break;
			musicSource.volume = Mathf.Lerp(start, 0, i/time);
			yield return null;
		}
		// Stops playback only if no newer call took over during the fade.
		if(id == fadeId) StopMusic();
	}
	
	public virtual void FadeOutMusic () {
		StartCoroutine(FadeOutMusicTime(fadeOutTime));
	}
	
	public virtual void PlayMusic () {
		fadeId++;
		musicSource.volume = volume;
		if(!musicSource.isPlaying) musicSource.Play();
	}
	
	public virtual void StopMusic () {
		fadeId++;
		musicSource.Stop();
	}
	
	public virtual void Exit () {
		StopMusic();
		GameClass.BackgroundMusic = null;
		Destroy(gameObject);
	}
}
