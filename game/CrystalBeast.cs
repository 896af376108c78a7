/*
 * Drives an enemy that sleeps until hit, then attacks on a repeating timer. Attack starts Blast,
 * which after waitToBlast shoots a crystal from each shoot point and enables the attack collider
 * for one frame. TurboHit flips it upside down, which stops its attacks and clears its EnemyScript
 * damage-off flags. TurnBackUp rights it after timeToTurnBackUp and sets those flags again.
 * Activate resumes the timer and Deactivate pauses it.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CrystalBeast : MonoBehaviour
{
	public Animation anim;

	public Animation animDummy;

	public bool awake;

	public bool upsideDown;

	public float wakeUpDistance;

	public float waitToBlast;

	public float attackTime;

	public float timeToTurnBackUp;

	public EnemyScript linktoEnemyScript;

	public GameObject attackCollider;

	public ParticleSystem attackParticles;

	public ParticleSystem wakeUpParticles;

	public ParticleSystem backDownParticles;

	public Transform shotObj;

	public Transform[] shootPoint;

	public AudioSource shotSound;

	public Collider2D thisCollider;

	public RageSpline spline;

	public virtual void Awake()
	{
		// The beast's collider ignores the spline's collider, so the two never collide with each
		// other.
		Physics2D.IgnoreCollision((Collider2D)this.spline.GetComponent(typeof(Collider2D)), this.thisCollider);
	}

	public virtual void Start()
	{
		this.attackCollider.SetActive(false);
	}

	public virtual void Hit()
	{
		if (!this.awake)
		{
			this.wakeUpParticles.Play();
			this.anim.Play("Risveglio");
			this.awake = true;
			// The first attack comes one second after waking, then one every attackTime seconds.
			this.InvokeRepeating("Attack", 1f, this.attackTime);
		}
	}

	public virtual void Activate()
	{
		// Clearing coroutines and invokes first stops a second timer from stacking up. It also
		// cancels a pending TurnBackUp, which then restarts with its full wait while the beast is
		// upside down.
		this.StopAllCoroutines();
		this.CancelInvoke();
		if (this.upsideDown)
		{
			this.StartCoroutine_Auto(this.TurnBackUp());
		}
		else if (this.awake)
		{
			this.InvokeRepeating("Attack", this.attackTime, this.attackTime);
		}
	}

	public virtual void Deactivate()
	{
		this.CancelInvoke();
	}

	public virtual void Killed()
	{
		this.CancelInvoke();
	}

	public virtual void Attack()
	{
		if (!this.upsideDown)
		{
			this.anim.Play("Attacco");
			this.StartCoroutine_Auto(this.Blast());
		}
	}

	public virtual IEnumerator Blast()
	{
		yield return new UnityEngine.WaitForSeconds(this.waitToBlast);
		// upsideDown is checked again because a turbo hit during the wait must cancel the shot.
		if (!this.upsideDown)
		{
			this.Shoot();
			this.attackParticles.Play();
			this.attackCollider.SetActive(true);
			// Yielding null keeps the attack collider active for exactly one frame.
			yield return null;
			this.attackCollider.SetActive(false);
		}
	}

	public virtual void Shoot()
	{
		this.shotSound.Play();
		int i = 0;
		while (i < this.shootPoint.Length)
		{
			// Empty entries in shootPoint are skipped.
			if (this.shootPoint[i])
			{
				PoolManager.Pools["CrystalPool"].Spawn(this.shotObj, this.shootPoint[i].position, this.shootPoint[i].rotation);
			}
			i++;
		}
	}

	public virtual IEnumerator TurnBackUp()
	{
		yield return new UnityEngine.WaitForSeconds(this.timeToTurnBackUp);
		this.StartCoroutine_Auto(this.BackUpParticles());
		this.CanDamage(true);
		// The animDummy clip plays at the same moment the damage flags and the attack timer are
		// restored.
		this.animDummy.Play("BackDown");
		this.InvokeRepeating("Attack", 1f, this.attackTime);
		this.upsideDown = false;
	}

	public virtual IEnumerator BackUpParticles()
	{
		yield return new UnityEngine.WaitForSeconds(0.1f);
		this.backDownParticles.Play();
	}

	public virtual void TurboHit()
	{
		// The current clip is stopped even when the beast is already upside down.
		this.anim.Stop();
		if (!this.upsideDown)
		{
			if (!this.awake)
			{
				this.wakeUpParticles.Play();
				this.anim.Play("Risveglio");
			}
			this.awake = true;
			this.animDummy.Play("TurnUp");
			// Ribaltato is queued after the current clip with a 0.3 second crossfade.
			this.anim.CrossFadeQueued("Ribaltato", 0.3f);
			this.upsideDown = true;
			this.CanDamage(false);
			this.CancelInvoke();
			this.StartCoroutine_Auto(this.TurnBackUp());
		}
	}

	public virtual void CanDamage(bool val)
	{
		// A value of false clears all four damage-off flags, so an upside-down beast can be
		// damaged by any of these types.
		this.linktoEnemyScript.physicsDamageOff = val;
		this.linktoEnemyScript.energyDamageOff = val;
		this.linktoEnemyScript.fireDamageOff = val;
		this.linktoEnemyScript.explosionDamageOff = val;
	}

	public virtual void Main()
	{
	}
}
