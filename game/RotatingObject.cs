/*
 * Ties particles and looping audio to how fast a 2D body spins. Each frame Update compares the
 * absolute angular velocity to fixed thresholds. Particles start above 0.05 and stop below it, and
 * particlesActive keeps them from being restarted every frame. Audio volume follows the spin, and
 * playback starts and stops at separate thresholds.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class RotatingObject : MonoBehaviour
{
	public ParticleSystem[] particles;
	public bool stopped;
	public bool particlesActive;
	public bool audioPlay;
	public float soundVolume;
	public float audioPlaying;
	public Rigidbody2D thisRigidBody;



	// Use this for initialization
	public virtual void  Awake (){

		thisRigidBody = (Rigidbody2D)GetComponent(typeof(Rigidbody2D));
	}

	// Update is called once per frame
	public virtual void  Update (){


		if(Mathf.Abs(thisRigidBody.angularVelocity) <0.05f && particlesActive == true)		{ParticlesOff ();}
		if(Mathf.Abs(thisRigidBody.angularVelocity) >0.05f && particlesActive == false)	{ParticlesOn ();}

		// Volume is soundVolume times spin. With soundVolume 0.01 and 50 degrees per second it is
		// 0.5, and AudioSource clamps volume to 0..1.
		if(audioPlay == true)	{((AudioSource)GetComponent(typeof(AudioSource))).volume = soundVolume * Mathf.Abs(thisRigidBody.angularVelocity);}
		if(audioPlay == true && Mathf.Abs(thisRigidBody.angularVelocity) > 0.01f && ((AudioSource)GetComponent(typeof(AudioSource))).isPlaying == false)	{((AudioSource)GetComponent(typeof(AudioSource))).Play();}
		// Starting above 0.01 and stopping below 0.005 leaves a gap, so the sound does not flicker
		// on and off as the body comes to rest.
		if(audioPlay == true && Mathf.Abs(thisRigidBody.angularVelocity) < 0.005f && ((AudioSource)GetComponent(typeof(AudioSource))).isPlaying == true)	{((AudioSource)GetComponent(typeof(AudioSource))).Stop();}

	}
	
	public virtual  void  ParticlesOn (){
			for(int i = 0; i < particles.Length; i++)
				{
					var particleTemp = particles[i];

					// Null entries in particles are skipped.
					if(particleTemp)
						{
						particleTemp.Play (true);
						}

				}
		particlesActive = true;

	}

	public virtual  void  ParticlesOff (){
			for(int i = 0; i < particles.Length; i++)
				{

					var particleTemp = particles[i];

					if(particleTemp)
						{
						particleTemp.Stop (true);
						}
				}
		particlesActive = false;

	}

}
