/*
 * Forwards named events to the mech and its audio sources: CantFall closes the mech's fall window,
 * and the others start or stop sounds.
 */
using UnityEngine;

[System.Serializable]
public class MechUridiumReceiver : MonoBehaviour {

	public MechUridium linkToMechUridium;
	public ParticleSystem particleMove;
	public AudioSource audioStomp;
	public AudioSource audioStagger;
	public AudioSource audioHit;
	public AudioSource audioDie;
	
	public void Punch () {}
	
	public void CantFall () {
		linkToMechUridium.ResetFall();
	}
	
	public void Stomp () {
		audioStomp.Play();
	}
	
	/// <summary>
	/// Cuts the stomp sound so the stagger sound plays on its own.
	/// </summary>
	public void Urto () {
		audioStomp.Stop();
		audioStagger.Play();
	}
	
	public void AudioHit () {
		audioHit.Play();
	}
	
	public void AudioDie () {
		audioDie.Play();
	}
}
