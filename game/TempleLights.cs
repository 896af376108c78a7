/*
 * A single light that lights once when something enters its trigger. Lighting spawns lightOn from
 * the BonusTemple pool, swaps the dead particles for live ones and reports to the TempleTrigger
 * above it through LightUp. The other public methods set the light's state directly: Activate
 * enables the collider, while AlreadyLit, Deactivate and DeactivateStart disable it. The lighten
 * flag keeps a light from lighting twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TempleLights : MonoBehaviour
{
	public float move;
	public float minimum;
	public float maximum;
	public float startPos;
	public Transform thisTransform;
	public TempleTrigger linkToTempleTrigger;
	public ParticleSystem deadParticle;
	public ParticleSystem dieParticle;
	public ParticleSystem liveParticle;
	public ParticleSystem lightUpParticle;
	public CircleCollider2D thisCollider;
	public Transform lightOn;
	public Transform lightOff;
	public bool lighten;

	public virtual void Start()
	{
		thisTransform = this.transform;
		// The search starts at the parent, so this object is skipped and a parent is required.
		linkToTempleTrigger = thisTransform.parent.GetComponentInParent(typeof(TempleTrigger)) as TempleTrigger;
		startPos = thisTransform.localPosition.y;
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		// lighten guards against repeats, because the collider stays enabled after lighting.
		if (!lighten) {
			PoolManager.Pools["BonusTemple"].Spawn(lightOn, thisTransform.position, Quaternion.identity);
			lightUpParticle.Play();
			liveParticle.Play();
			deadParticle.Stop();
			deadParticle.Clear();
			linkToTempleTrigger.LightUp();
			lighten = true;
		}
	}

	/// <summary>
	/// Restores a lit light without spawning the effect or calling LightUp, so the TempleTrigger is
	/// not notified again.
	/// </summary>
	public virtual void AlreadyLit()
	{
		thisCollider.enabled = false;
		liveParticle.Play();
		deadParticle.Stop();
		lighten = true;
	}

	public virtual void Deactivate(float val)
	{
		// Effects play only if the light was lit. For example, with val 0.5 the live particles
		// vanish at 0.5 s and the die and dead particles start at 0.7 s.
		if (lighten)
			StartCoroutine(DeactivateEffects(val));
		lighten = false;
		// With the collider off, the light cannot be relit until Activate is called.
		thisCollider.enabled = false;
	}

	public virtual IEnumerator DeactivateEffects(float val)
	{
		yield return new WaitForSeconds(val);
		liveParticle.Stop();
		liveParticle.Clear();
		yield return new WaitForSeconds(0.2f);
		dieParticle.Play();
		deadParticle.Play();
	}

	/// <summary>
	/// Immediate unlit setup with no delay and no die particle.
	/// </summary>
	public virtual void DeactivateStart()
	{
		lighten = false;
		thisCollider.enabled = false;
		liveParticle.Stop();
		deadParticle.Play();
	}

	public virtual void Activate()
	{
		thisCollider.enabled = true;
	}

	public virtual void Main()
	{
	}
}
