/*
 * Moves a lava column between its start position and a point endDistance along its local Y axis,
 * with particles marking the motion. opening records the direction. OpenDoor and ChangeDirection
 * reverse it, while DoorOpen and DoorClose force one way. Every move first stops running
 * coroutines, so a new move starts from wherever the lava is and a pending particleDown start is
 * cancelled. Each lerp lasts vel seconds whatever distance remains, so a reversal halfway moves at
 * half speed.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class LavaCola : MonoBehaviour {
	public Transform	lavaTransform;
	Vector3	startPos;
	Vector3	endPos;
	public float	vel;
	public float	endDistance;
	public bool	startOpen;
	public bool	opening;
	public ParticleSystem	particleUp;
	public ParticleSystem	particleDown;
	public ParticleSystem	lavaColumnParticle;
	
	public virtual void Start () {
		this.startPos = this.lavaTransform.position;
		// TransformPoint includes the object's rotation and scale. For example, endDistance 2 on
		// an unrotated object of scale 1 puts endPos 2 units above the start.
		this.endPos = this.lavaTransform.TransformPoint(0f, this.endDistance, 0f);
		if (this.startOpen) this.Opened();
	}
	
	public virtual void OpenDoor () {
		this.ChangeDirection();
	}
	
	public virtual void DoorOpen () {
		// Also cancels a pending ActivateParticleDown, so the down particles can't start after the
		// lava has begun opening.
		StopAllCoroutines();
		this.particleUp.Play();
		this.lavaColumnParticle.Play();
		this.opening = true;
		this.particleDown.Stop();
		StartCoroutine_Auto(DoorLerp(this.lavaTransform.position, this.endPos, this.vel));
	}
	
	public virtual void DoorClose () {
		StopAllCoroutines();
		this.particleUp.Play();
		this.lavaColumnParticle.Play();
		this.opening = false;
		this.StartCoroutine_Auto(ActivateParticleDown());
		StartCoroutine_Auto(DoorLerp(this.lavaTransform.position, this.startPos, this.vel));
	}
	
	public virtual void Opened () {
		this.particleDown.Stop();
		this.opening = true;
		this.lavaTransform.position = this.endPos;
	}
	
	public virtual void ChangeDirection () {
		StopAllCoroutines();
		this.particleUp.Play();
		this.lavaColumnParticle.Play();
		bool	wasOpening = this.opening;
		if (wasOpening == true)
		{
			this.opening = false;
			this.StartCoroutine_Auto(ActivateParticleDown());
			StartCoroutine_Auto(DoorLerp(this.lavaTransform.position, this.startPos, this.vel));
		}
		else if (!(wasOpening))
		{
			this.opening = true;
			this.particleDown.Stop();
			StartCoroutine_Auto(DoorLerp(this.lavaTransform.position, this.endPos, this.vel));
		}
	}
	
	public virtual IEnumerator DoorLerp (Vector3 start, Vector3 end, float time) {
		float	i = 0;
		float	rate = 1f/time;
		// i grows by frame time over vel, and Lerp clamps at 1, so the last step lands exactly on
		// end. For example, vel 2 at 60 fps takes about 120 frames.
		while (!(i >= 1f))
		{
			i += Time.deltaTime*rate;
			this.lavaTransform.position = Vector3.Lerp(start, end, i);
			// No yield after the final step, so the coroutine ends in the frame the lava reaches
			// end.
			if (!(i >= 1f)) yield return null;
		}
	}
	
	public virtual IEnumerator ActivateParticleDown () {
		// Waiting vel seconds matches the closing lerp's length, so the down particles start as
		// the lava arrives at its start.
		yield return new WaitForSeconds(this.vel);
		this.particleDown.Play();
	}
}
