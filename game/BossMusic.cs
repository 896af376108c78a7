/*
 * Plays the boss theme through the scene's MusicScript: an intro clip, then the loop once the
 * intro has run its length, and an optional ending clip.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class BossMusic : MonoBehaviour {
	public AudioClip trackStart;
	public AudioClip trackLoop;
	public AudioClip trackEnd;
	public MusicScript linkToMusicScript;
	
	public void Start () {
		// Finds the music object by its spawned clone name; Start must run before the other
		// methods are used.
		linkToMusicScript = (MusicScript)GameObject.Find ("BackgroundMusic(Clone)").GetComponent ("MusicScript");
	}
	public IEnumerator PlayMusicBoss () {
		StartCoroutine( linkToMusicScript.LoadMusic(trackStart, 0.0f) );
		// Waiting the intro's length lets the loop replace it just as it ends.
		yield return new WaitForSeconds(trackStart.length);
		StartCoroutine( linkToMusicScript.LoadMusic(trackLoop, 0.0f) );
	}
	public void StopMusic () {
		// With no trackEnd assigned, the current music keeps playing.
		if (trackEnd) StartCoroutine( linkToMusicScript.LoadMusic(trackEnd, 0.0f) );
	}
}
