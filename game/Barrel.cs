/*
 * A launch barrel that catches the player on trigger entry and, when Fire is called, shoots them
 * along its up axis. With several aim targets it cycles Wait and Rot: it pauses stopTiming
 * seconds, advances the target index with wraparound, then turns toward that target over
 * moveTiming seconds. Firing is blocked during the turn.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Barrel : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform[] aimTo = null;
	public int aimToNum = 0;
	public float stopTiming = .0f;
	public float moveTiming = .0f;
	public float launchSpeed = .0f;
	public PlayerController linktoPlayerController = null;
	public UnityEngine.Transform thisTransform = null;
	public bool canFire = false;
	public UnityEngine.Transform fireParticleRotation = null;
	public UnityEngine.ParticleSystem fireParticle = null;
	public UnityEngine.ParticleSystem attractParticle = null;
	public UnityEngine.AudioSource rotateSound = null;
	public UnityEngine.AudioSource shootSound = null;
	public UnityEngine.AudioSource enterSound = null;
	UnityEngine.Quaternion newRotation;
	public virtual void Awake()
	{
		// LookRotation runs from the target toward the barrel with forward as up; zeroing x and y
		// keeps only a roll about the z axis.
		newRotation = UnityEngine.Quaternion.LookRotation(thisTransform.position - aimTo[0].position,UnityEngine.Vector3.forward);
		newRotation.x = 0;
		newRotation.y = 0;
		thisTransform.rotation = newRotation;
		canFire = true;
		if (aimTo.Length > 1)
		{
			// With a single target the barrel never turns and canFire stays true.
			StartCoroutine_Auto(Wait());
		}
	}
	
	public virtual void Start() => linktoPlayerController = (PlayerController)UnityEngine.GameObject.Find("Player").GetComponent("PlayerController");
	public virtual void OnTriggerEnter2D()
	{
		linktoPlayerController.BarrelStop(thisTransform.position,this.gameObject);
		enterSound.Play();
		attractParticle.Play();
	}
	
	public virtual void Fire()
	{
		if (canFire)
		{
			linktoPlayerController.BarrelShoot(thisTransform.up,launchSpeed);
			shootSound.Play();
			fireParticleRotation.rotation = thisTransform.rotation;
			fireParticle.Play();
		}
	}
	
	public virtual System.Collections.IEnumerator Wait()
	{
		canFire = true;
		yield return new UnityEngine.WaitForSeconds(stopTiming);
		aimToNum = aimToNum + 1;
		// Wraps the index, e.g. with three targets it goes 0, 1, 2, 0.
		if (aimToNum == aimTo.Length)
		{
			aimToNum = 0;
		}
		yield return StartCoroutine_Auto(Rot());
	}
	
	public virtual System.Collections.IEnumerator Rot()
	{
		canFire = false;
		newRotation = UnityEngine.Quaternion.LookRotation(thisTransform.position - aimTo[aimToNum].position,UnityEngine.Vector3.forward);
		newRotation.x = 0;
		newRotation.y = 0;
		// The rotate sound plays only when the player is closer than 60 units.
		if (!(CheckDistancePlayer() >= 60))
		{
			rotateSound.Play();
		}
		// progress grows by deltaTime/moveTiming per frame, so moveTiming 0.5 takes about 0.5
		// seconds; lerping from the current rotation each frame makes the turn ease out.
		float rate = 1f / moveTiming;
		float progress = 0;
		while (progress < 1f)
		{
			progress += UnityEngine.Time.deltaTime * rate;
			thisTransform.rotation = UnityEngine.Quaternion.Lerp(thisTransform.rotation,newRotation,progress);
			if (!(progress >= 1f))
			{
				yield return null;
			}
		}
		StartCoroutine_Auto(Wait());
	}
	
	public virtual float CheckDistancePlayer() => UnityEngine.Vector3.Distance(thisTransform.position,linktoPlayerController.thisTransform.position);
}
