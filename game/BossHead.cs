/*
 * Animates and times the boss head's attacks and its eating phase, while the linked BossScript
 * does the actual shooting, waiting and phase changes. Each attack first stops any running
 * coroutines. It then queues an animation chain that ends in Idle and starts a coroutine whose
 * delays line up the shots with that chain. Eating opens a trigger sphere, and the eating flag is
 * set half a second later. A bat that enters or stays in the sphere during that time becomes the
 * boss's target and extends the eating cycle. BossMouth calls gnamBat or gnamPlayer once something
 * is swallowed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine.UI;
using LanleLia.Utility;

[Serializable]
public class BossHead : MonoBehaviour {
	public BossScript linkToBossScript;
	public ParticleSystem particleFire;
	public ParticleSystem particleFire2;
	public ParticleSystem eatingParticle;
	public ParticleSystem burpParticle;
	public Transform hitNoDamageSound;
	/// <summary>
	/// True only between eatStart and eatReset or gnamBat; the trigger handlers and BossMouth check
	/// it before treating a bat as food.
	/// </summary>
	public bool eating = false;
	public Animation anim;
	public Renderer headMesh;
	public Material baseMaterial;
	public Material noDamageMaterial;
	public Material damageMaterial;
	public CircleCollider2D sphereCheck;
	/// <summary>
	/// Holds the eating trigger; it is active only from eat until eatReset or gnamBat.
	/// </summary>
	public GameObject sphereObj;
	public virtual void Awake () {
		// Hidden at start so the trigger cannot catch a bat before eat opens it.
		sphereObj.SetActive(false);
	}
	public virtual void Sleep () {
		anim.CrossFade("Gnam", 0.1f);
		anim.CrossFade("Idle", 0.1f);
	}
	public virtual void Wake () {
	}
	public virtual void ShotNormal () {
		// Cancels any pending shot, eat or burp sequence so two timelines never overlap.
		StopAllCoroutines ();
		StartCoroutine ("ShotOneCoroutine");
		// Closes the eating sphere in case this attack interrupts an eating phase.
		eatReset ();
		anim.Play ("fire");
		anim.CrossFadeQueued ("fire", 0.1f);
		anim.CrossFadeQueued ("fire", 0.1f);
		anim.CrossFadeQueued ("Idle", 0.1f);
	}
	/// <summary>
	/// Shots land at 0.4 s, 1.6 s and 2.8 s, one for each queued fire clip.
	/// </summary>
	public virtual IEnumerator ShotOneCoroutine () {
		yield return new WaitForSeconds (0.4f);
		Shot1 ();
		yield return new WaitForSeconds (1.2f);
		Shot1 ();
		yield return new WaitForSeconds (1.2f);
		Shot1 ();
	}
	/// <summary>
	/// Five shots at 0.1, 0.3, 0.5, 0.7 and 0.9 s, one for each queued uzi clip.
	/// </summary>
	public virtual IEnumerator ShotUziCoroutine () {
		yield return new WaitForSeconds (0.1f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
	}
	/// <summary>
	/// Ten shots, starting at 0.1 s and then every 0.2 s, ending at 1.9 s.
	/// </summary>
	public virtual IEnumerator ShotAngryCoroutine () {
		yield return new WaitForSeconds (0.1f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
		yield return new WaitForSeconds (0.2f);
		Shot3 ();
	}
	/// <summary>
	/// The 2.0 s lead-in matches the first bigstart clip, and later shots follow at 3.2 s and 4.4
	/// s.
	/// </summary>
	public virtual IEnumerator ShotBigCoroutine () {
		yield return new WaitForSeconds (2.0f);
		Shot2 ();
		yield return new WaitForSeconds (1.2f);
		Shot2 ();
		yield return new WaitForSeconds (1.2f);
		Shot2 ();
	}
	public virtual void ShotBig () {
		StopAllCoroutines ();
		particleFire.Play ();
		eatReset ();
		anim.Play ("bigstart");
		anim.CrossFadeQueued ("bigstart", 0.1f);
		anim.CrossFadeQueued ("bigFire", 0.1f);
		anim.CrossFadeQueued ("bigstart", 0.1f);
		anim.CrossFadeQueued ("bigFire", 0.1f);
		anim.CrossFadeQueued ("bigstart", 0.1f);
		anim.CrossFadeQueued ("bigFire", 0.1f);
		anim.CrossFadeQueued ("Idle", 0.1f);
		StartCoroutine ("ShotBigCoroutine");
	}
	public virtual void ShotUZI () {
		StopAllCoroutines ();
		StartCoroutine ("ShotUziCoroutine");
		particleFire.Play ();
		eatReset ();
		anim.Play ("uzi");
		anim.CrossFadeQueued ("uzi", 0.1f);
		anim.CrossFadeQueued ("uzi", 0.1f);
		anim.CrossFadeQueued ("uzi", 0.1f);
		anim.CrossFadeQueued ("uzi", 0.1f);
		anim.CrossFadeQueued ("Idle", 0.1f);
	}
	public virtual void ShotAngry () {
		// A hit here only flashes the head and plays a sound; no projectile is fired.
		StartCoroutine (NoDMGEffect());

		OnScreenLog.Add ("ShotAngry");

		// Wakes the boss only while it sleeps and is not complete.
		if (linkToBossScript.sleeping && !linkToBossScript.complete) {
			OnScreenLog.Add ("Sleeping");
			linkToBossScript.Sveglia();
		}
	}
	public virtual IEnumerator NoDMGEffect () {
		// Assigning sharedMaterial swaps the material without creating a per-renderer instance;
		// the flash lasts 0.05 s.
		headMesh.sharedMaterial = noDamageMaterial;
		yield return new WaitForSeconds (0.05f);
		headMesh.sharedMaterial = baseMaterial;
		PoolManager.Pools["EnemySound"].Spawn(hitNoDamageSound, linkToBossScript.head.position, Quaternion.identity);
	}
	public virtual void eat () {
		StopAllCoroutines ();
		sphereObj.SetActive (true);
		anim.Play ("eatStart");
		anim.CrossFadeQueued ("eat", 0.1f);
		anim.CrossFadeQueued ("eat", 0.1f);
		anim.CrossFadeQueued ("eat", 0.1f);
		anim.CrossFadeQueued ("eatStop", 0.1f);
		anim.CrossFadeQueued ("Idle", 0.1f);
		StartCoroutine ("EatCoroutine");
	}
	/// <summary>
	/// Eating turns on 0.5 s after the mouth opens and turns off 10 s later, unless a bat, attack
	/// or swallow stops this coroutine first.
	/// </summary>
	public virtual IEnumerator EatCoroutine () {
		yield return new WaitForSeconds (0.5f);
		eatStart ();
		yield return new WaitForSeconds (10);
		eatReset ();
	}
	/// <summary>
	/// Stopping coroutines kills the pending 10 s reset, so the sphere and eating flag stay on
	/// while the boss waits 15 s for the bat.
	/// </summary>
	public virtual void continueEating () {
		StopAllCoroutines ();
		linkToBossScript.Wait (15.0f);
		anim.CrossFadeQueued ("eat", 0.1f);
		anim.CrossFadeQueued ("eat", 0.1f);
		anim.CrossFadeQueued ("eat", 0.1f);
		anim.CrossFadeQueued ("eatStop", 0.1f);
		anim.CrossFadeQueued ("Idle", 0.1f);
	}
	public virtual void eatReset () {
		eatingParticle.Stop ();
		eating = false;
		sphereObj.SetActive (false);
	}
	public virtual void eatStart () {
		particleFire.Stop ();
		eatingParticle.Play ();
		eating = true;
	}
	/// <summary>
	/// Leaves the eating flag and sphere as they are; only the animation and particles stop.
	/// </summary>
	public virtual void gnamPlayer () {
		StopAllCoroutines ();
		anim.Play ("Gnam");
		eatingParticle.Stop ();
		particleFire.Stop ();
		anim.CrossFadeQueued ("Idle", 0.1f);
	}
	/// <summary>
	/// Clears the bat target before ChangePhase, so the new phase starts with no target.
	/// </summary>
	public virtual void gnamBat () {
		StopAllCoroutines ();
		eatingParticle.Stop ();
		particleFire.Stop ();
		eating = false;
		sphereObj.SetActive (false);
		linkToBossScript.batTarget = null;
		linkToBossScript.targetBat = false;
		linkToBossScript.ChangePhase ();
		// From phase 4 onward there is no wait, burp or flower shot.
		if (linkToBossScript.bossPhase < 4) {
			linkToBossScript.Wait (12.0f);
			anim.CrossFade ("Gnam", 0.1f);
			anim.CrossFadeQueued ("Burp", 0.1f);
			anim.CrossFadeQueued ("Idle", 0.1f);
			StartCoroutine ("BurpCoroutine");
		}
	}
	/// <summary>
	/// The burp starts 0.8 s in, and two flower shots follow 0.2 s apart.
	/// </summary>
	public virtual IEnumerator BurpCoroutine () {
		yield return new WaitForSeconds (0.8f);
		burpParticle.Play ();
		shotFlower ();
		yield return new WaitForSeconds (0.2f);
		shotFlower ();
	}
	public virtual void playAudioOne () {
		linkToBossScript.bossAudio1.Play ();
	}
	public virtual void playAudioTwo () {
		linkToBossScript.bossAudio2.Play (); 
	}
	public virtual void Shot1 () {
		linkToBossScript.shotNormal ();
	}
	public virtual void Shot2 () {
		linkToBossScript.shotBig ();
	}
	public virtual void Shot3 () {
		linkToBossScript.shotUZI ();
	}
	public virtual void shotFlower () {
		linkToBossScript.shotFlower ();
	}
	public virtual void OnTriggerEnter2D (Collider2D other) {
		// The bat's EnemyScript, if it has one, is told to chase the head, pulling it into the
		// mouth.
		if (other.tag == "Bat" && eating) {
			if ((EnemyScript)other.GetComponent(typeof(Collider2D)).GetComponent(typeof(EnemyScript))) {
				EnemyScript TargetScript = ((EnemyScript)other.GetComponent(typeof(Collider2D)).GetComponent(typeof(EnemyScript)));
				TargetScript.ChangeTarget(transform);
			}
			linkToBossScript.batTarget = other.transform;
			linkToBossScript.targetBat = true;
			continueEating();
		}
	}
	public virtual void OnTriggerStay2D (Collider2D other) {
		// Catches a bat already inside the sphere when eating begins; the targetBat check stops it
		// from retargeting every frame.
		if (other.tag == "Bat" && eating && !linkToBossScript.targetBat) {
			if ((EnemyScript)other.GetComponent(typeof(Collider2D)).GetComponent(typeof(EnemyScript))) {
				EnemyScript TargetScript = ((EnemyScript)other.GetComponent(typeof(Collider2D)).GetComponent(typeof(EnemyScript)));
				TargetScript.ChangeTarget(transform);
			}
			linkToBossScript.batTarget = other.transform;
			linkToBossScript.targetBat = true;
			continueEating();
		}
	}
}
