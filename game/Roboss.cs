/*
 * Plays a wake-up sequence. WakeUp fires the Awake trigger and starts two independent coroutines.
 * One plays the sound after 3 seconds. The other, after waitEffects, gives a short camera shake
 * and fades the eyes from colorOff to colorOn over one second. After a further waitRumble it
 * starts the particles and a stronger shake.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Roboss: MonoBehaviour
{
	public Animator anim;
	public int animWakeUp;
	public float waitEffects;
	public float waitRumble;
	public ParticleSystem wakeParticle;
	
	public Renderer[] eyeColor;
	public Color colorOn;
	public Color colorOff;
	
	public AudioSource robossAwake;
	
	public PlayerController linktoPlayerController;
	
	public virtual void  Start (){
		// The player is looked up by name here, so WakeUp relies on Start having run.
		linktoPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		animWakeUp = Animator.StringToHash("Awake");
	}

	public virtual void  WakeUp (){
		anim.SetTrigger(animWakeUp);
		StartCoroutine(WakeUpEffects());
		StartCoroutine(WakeUpSound());
	}

	public virtual System.Collections.IEnumerator  WakeUpSound (){
		yield return new WaitForSeconds (3);
		robossAwake.Play();
	}

	public virtual System.Collections.IEnumerator  WakeUpEffects (){
		yield return new WaitForSeconds (waitEffects);
		linktoPlayerController.CameraShake(0.3f, 0.1f, true);
		StartCoroutine(ColorChange(eyeColor, colorOff, colorOn, 1f));
		yield return new WaitForSeconds (waitRumble);
		wakeParticle.Play();
		linktoPlayerController.CameraShake(2, 1, true);
	}

	public virtual IEnumerator ColorChange(Renderer[] rend, Color startColor, Color endColor, float timer){
		var i = 0.0f;
		var rate = 1/timer;
	    while (i < 1.0){
			// i grows by deltaTime/timer, so timer 1 at 60 frames per second takes about 60
			// frames. Color.Lerp clamps the last overshooting step to endColor.
			i += Time.deltaTime * rate;
			for (int j = 0; j < rend.Length; j++) 
				rend[j].materials[1].SetColor("_Color", Color.Lerp(startColor, endColor, i));
			if (i < 1.0)
				yield return null;
		}
	}

	public virtual void  Main (){
	}
}
