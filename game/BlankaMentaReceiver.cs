/*
 * Relays named calls to BlankaMenta, dropping walk and action calls while it is turning. It also
 * drives the footstep effects and the falling-rock object.
 */
using UnityEngine;

public class BlankaMentaReceiver : MonoBehaviour {
	// Links
	public BlankaMenta linkToBlankaMenta;

	public ParticleSystem particleStepOne;
	public ParticleSystem particleStepTwo;
	public GameObject franaObj;
	public Transform lavaColliderSmall;

	public virtual void Punch ()
	{

	}

	public virtual void CantFall ()
	{
	}

	public virtual void StartWalking ()
	{
		if (!linkToBlankaMenta.inTurn) {
			// WalkSpeed runs as a coroutine owned by this component, so its lifetime follows this
			// object rather than the enemy's.
			StartCoroutine (linkToBlankaMenta.WalkSpeed ());
		}
	}

	public virtual void NewAction ()
	{
		if (!linkToBlankaMenta.inTurn) {
			linkToBlankaMenta.Actions ();
		}
	}

	public virtual void WalkAgain ()
	{
		if (!linkToBlankaMenta.inTurn) {
			linkToBlankaMenta.WalkAgain ();
		}
	}

	public virtual void StartFrana ()
	{
		// StartFrana and StopFrana do nothing when franaObj is unassigned.
		if (franaObj) {
			franaObj.SendMessage ("SpawnRocks");
		}
	}

	public virtual void StopFrana ()
	{
		if (franaObj) {
			franaObj.SendMessage ("StopSpawn");
		}
	}

	public virtual void StepOne ()
	{
		// Each step places a pooled lavaColliderSmall instance at the particle's position and
		// plays that particle. The pool named EssentialParticlePool must exist.
		PoolManager.Pools ["EssentialParticlePool"].Spawn (lavaColliderSmall, particleStepOne.transform.position, Quaternion.identity);
		particleStepOne.Play ();
	}

	public virtual void StepTwo ()
	{
		PoolManager.Pools ["EssentialParticlePool"].Spawn (lavaColliderSmall, particleStepTwo.transform.position, Quaternion.identity);
		particleStepTwo.Play ();
	}

	public virtual void Main ()
	{
	
	}
}
