/*
 * Controls an enemy that opens to pull things toward it with a PointEffector2D and eats
 * EnemyScript bodies that touch it. When closed it sets playerDamage 0 and noDamage, and turns off
 * the effector, particles and sound; opening reverses all of these. Activate either opens it for
 * good (alwaysSuck) or starts a cycle: wait suckWait, stay open for suckTime, close, then repeat
 * through SuckAgain. Eating closes it early and restarts the wait. After enemyToEat meals it is
 * marked dead, wallObj gets DoDamage 2 and the cycle ends.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Sasha : MonoBehaviour
{
	public ParticleSystem suckParticle;
	public PointEffector2D suckEffector;
	public AudioSource audioSuck;
	public bool dead;
	public bool canEat;
	public bool stopped;
	public bool alwaysSuck;
	public float suckTime;
	public float suckWait;
	public int enemyToEat;
	public int enemyEaten;
	public Animation sashaAnim;
	public EnemyScript linktoEnemyScript;
	public GameObject wallObj;

	public void Start ()
	{
		linktoEnemyScript.playerDamage = 0;
		sashaAnim.Play("Closed");
		canEat = false;
		linktoEnemyScript.noDamage = true;
		suckParticle.Stop();
		suckEffector. enabled = false;
	}



	public void Activate ()
	{
		// Once dead, Activate does nothing.
		if (!dead)
			if (alwaysSuck)
				AlwaysSuck();
			else
				StartCoroutine(StartSucking());
	}



	public void Deactivate ()
	{
		// Stopping all coroutines first halts any pending StartSucking or Suck, so the cycle
		// cannot reopen it after this close.
		StopAllCoroutines();
		if (!dead)
		{
			sashaAnim.Play("Closed");
			canEat = false;
			linktoEnemyScript.noDamage = true;
			suckParticle.Stop();
			suckEffector. enabled = false;
		}
	}



	public void OnCollisionEnter2D ( Collision2D collision )
	{
		// FloatBox objects are never eaten, and canEat is true only while it is open.
		if (collision.collider. GetComponent(typeof(EnemyScript)) && !collision.collider. CompareTag("FloatBox") && canEat == true)
		{
			// Even in alwaysSuck mode, a meal closes it and moves it to the timed cycle through
			// SuckAgain.
			StopSucking();
			(collision.collider. GetComponent(typeof(EnemyScript))as EnemyScript).DoDamage(5, linktoEnemyScript.thisTransform.position, false, 0, false, 0, 1);
			enemyEaten += 1;
			// For example, with enemyToEat 3, the third meal sets dead; the dead == false check
			// sends DoDamage to the wall only once.
			if (enemyEaten >= enemyToEat && dead == false)
			{
				dead = true;
				if (wallObj)
					wallObj.SendMessage("DoDamage", 2);
			}
		}
	}



	public IEnumerator StartSucking ()
	{
		yield return new WaitForSeconds(suckWait);
		// Clearing stopped lets this round's timeout in Suck close it normally.
		stopped = false;
		StartCoroutine(Suck());
	}



	public IEnumerator Suck ()
	{
		// StopSucking still schedules another round after the last meal; this dead check is what
		// ends the cycle.
		if (!dead)
		{
			linktoEnemyScript.playerDamage = 1;
			sashaAnim.Play("Open");
			sashaAnim.PlayQueued("Suck");
			canEat = true;
			linktoEnemyScript.noDamage = false;
			suckParticle.Play();
			audioSuck.Play();
			suckEffector. enabled = true;
			yield return new WaitForSeconds(suckTime);
			// If a meal already closed it during suckTime, stopped is true; skipping here avoids a
			// second close and a second overlapping cycle.
			if (!stopped)
			{
				linktoEnemyScript.playerDamage = 0;
				sashaAnim.Play("Close");
				sashaAnim.PlayQueued("Closed");
				canEat = false;
				suckEffector. enabled = false;
				suckParticle.Stop();
				audioSuck.Stop();
				linktoEnemyScript.noDamage = true;
				SuckAgain();
			}
		}
	}



	public void StopSucking ()
	{
		stopped = true;
		linktoEnemyScript.playerDamage = 0;
		sashaAnim.Play("Close");
		sashaAnim.PlayQueued("Closed");
		canEat = false;
		suckEffector. enabled = false;
		suckParticle.Stop();
		audioSuck.Stop();
		linktoEnemyScript.noDamage = true;
		SuckAgain();
	}



	public void SuckAgain ()
	{
		StartCoroutine(StartSucking());
	}



	public void AlwaysSuck ()
	{
		linktoEnemyScript.playerDamage = 1;
		sashaAnim.Play("Suck");
		canEat = true;
		linktoEnemyScript.noDamage = false;
		suckParticle.Play();
		audioSuck.Play();
		suckEffector. enabled = true;
	}



	public void Main ()
	{
	}
}
