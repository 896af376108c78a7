/*
 * A wall-mounted EnemyScript enemy that tracks the target with its eye, tints it by distance and
 * uses the shock object up close. While activated, it also fires timed volleys. Activate starts a
 * repeating AttackShot after a random delay of 1 to 3 seconds, and Deactivate and Killed cancel
 * it. Killed also saves state 1 to the linked StateSaver. It starts the colour fade, death
 * particles and wall damage, and opens doorObj once the wall step is done.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WallEnemyScriptShooter : MonoBehaviour {
	
	public Transform isActive;
	
	public Transform eyeTransform;
	public Transform eye;
	
	public Renderer eyeMaterial;
	public Vector3 curScale;
	public float val;
	
	public float minDistance;
	public float distanceMod;
	public GameObject shockObj;
	public ParticleSystem shockParticle;
	public ParticleSystem chargeParticle;
	public ParticleSystem debrisParticle;
	public ParticleSystem deadParticle;
	
	public float deadParticleDelay;
	
	public float attackDistance;
	public float chargeDistance;
	
	public Color colorStart;
	public Color colorEnd;
	public Color actualColor;
	
	public AudioSource chargeAudio;
	public AudioSource shotAudio;
	
	public Animation anim;
	public string animOnDead;
	public float colorDelay;
	
	public Color endColor;
	
	public float waitForWall;
	
	
	public GameObject wallObj;
	
	public GameObject doorObj;
	
	public EnemyScript linktoEnemyScript;
	
	public float shotAttackTime;
	public Transform shot;
	public Transform shotParticle;
	public Transform[] shotSpawn;
	public Transform aimTransform;
	public StateSaver linkToStateSaver;
	
	public void Awake () 
	{
		curScale = eye.localScale;
	}
	
	public void Activate()
	{
		if(!linktoEnemyScript.killed)
		{
			anim.Play("Take 001");
		    debrisParticle.Play(true);
		    chargeParticle.Play();
		    chargeAudio.Play();
			// The random first delay makes shooters activated together fire at different times;
			// later shots repeat every shotAttackTime seconds.
			InvokeRepeating("AttackShot",Random.Range(1f,3f),shotAttackTime);
		}
	}
	
	
	public void Deactivate()
	{
		debrisParticle.Stop();
		chargeParticle.Stop();
		chargeAudio.Stop();
		// CancelInvoke with no argument cancels every invoke on this component, which here is
		// AttackShot.
		CancelInvoke();
	}
	
	public void Killed()
	{
		anim.CrossFade(animOnDead, 0.15f);
		(GetComponent(typeof(Collider2D)) as Collider2D).enabled = false;
		debrisParticle.Stop();
		chargeParticle.Stop();
		chargeAudio.Stop();
		
		StartCoroutine(ColorChange());
		StartCoroutine(KilledParticles());
		StartCoroutine(WallDestroy());
		
		if(linkToStateSaver)
		{
			// The saved state 1 is skipped when no StateSaver is assigned.
			linkToStateSaver.SaveState(1);
		}
		CancelInvoke();
	}
	
	public void Update()
	{
		if(linktoEnemyScript.isactive && !linktoEnemyScript.killed)
		{
			eyeTransform.LookAt(new Vector3(linktoEnemyScript.targetTrans.position.x,linktoEnemyScript.targetTrans.position.y, val));
						
			var dist = CheckDistance();
			if(dist < minDistance)
			{
				// With minDistance 8 and distanceMod 0, dist 4 gives t = 0.5, halfway between
				// colorEnd and colorStart.
				actualColor = Color.Lerp(colorEnd, colorStart, dist/(minDistance+distanceMod));
				eyeMaterial.material.SetColor("_TintColor",actualColor);

		   
			}
			else
			{
				eyeMaterial.material.SetColor("_TintColor",colorStart);
			}
			
			// Attack and StopAttack toggle the shock object only when its active state differs.
			if(dist <= attackDistance)
			{
				Attack();
			}
			else
			 StopAttack();
		   
		}
	}
	
	public float CheckDistance()
	{
		// Only the enemy's z is flattened to 0; the target keeps its own z.
		return Vector3.Distance(linktoEnemyScript.targetTrans.position,new Vector3(linktoEnemyScript.thisTransform.position.x,linktoEnemyScript.thisTransform.position.y,0));
	}
	public void Attack()
	{
		if(! shockObj.activeInHierarchy)
		{
			shockParticle.Play();
			shockObj.SetActive(true);
			if(!shotAudio.isPlaying)
				shotAudio.Play();
		}
		
	}
	
	public void StopAttack()
	{
		if(shockObj.activeInHierarchy)
		{
			shockParticle.Stop();
			shockObj.SetActive(false);
		}
	}
	
	public IEnumerator WallDestroy()
	{
		if(wallObj)
		{
			yield return new WaitForSeconds(waitForWall);
			wallObj.SendMessage("DoDamage",2);
		}
		
		// The door opens after the wall delay when wallObj is set, and at once when it is not.
		if(doorObj)
		{
			doorObj.SendMessage("OpenDoor");
		}
	}
	
	public IEnumerator KilledParticles()
	{
		yield return new WaitForSeconds(deadParticleDelay);
		if(deadParticle) deadParticle.Play(true);
	}
	
	public IEnumerator ColorChange()
	{
		yield return new WaitForSeconds(colorDelay);
		colorStart = eyeMaterial.material.GetColor("_TintColor");
		// At a rate of one third per second, the tint reaches endColor after about three seconds.
		float rate = 1.0f/3.0f;
		float i = 0.0f;
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			
		   eyeMaterial.material.SetColor("_TintColor",
		                                      Color.Lerp(colorStart, endColor, i));
			
			// On the final pass the loop ends without waiting another frame.
			if (i < 1.0f)
		 		yield return null;
		}
	}
	
	
	
	public void AttackShot()
	{
		// Flattening z to 0 before LookAt keeps the aim in the gameplay plane.
		aimTransform.position = new Vector3(aimTransform.position.x, aimTransform.position.y,0);
		
		// This aims at playerTrans, while Update tracks targetTrans.
		aimTransform.LookAt(linktoEnemyScript.playerTrans);
		
		// Spawns one shot per shotSpawn entry at that point's position and rotation; an empty
		// array fires nothing.
		for(var i = 0; i < shotSpawn.Length; i++)
		{
			PoolManager.Pools["RotaiaPoolManager"].Spawn(shot, shotSpawn[i].position, shotSpawn[i].rotation);
		}
	}
	
	
	
}
