/*
 * Hazard trigger that damages a Player-tagged collider with the configured amount, stun and fling,
 * and can shake the camera. When linked, it flashes a lightning effect at whatever it hit for 0.75
 * s. With damageEnemy set, it also damages any entering EnemyScript and can send SuperExplosion.
 */
using UnityEngine;
using List=System.Collections.Generic;

[System.Serializable]
public class TriggerDamage : MonoBehaviour
{
	public float playerDamage;	
	public bool playerStun = false;
	public float playerStunTime;	
	public bool playerFling = false;
	public float playerFlingForce;
	
	public bool damageEnemy = false;
	
	public bool superExplosion = false;
	
	public float screenShakeIntensity = 0;
	public float screenShakeAttenuation = 0;
	
	private Transform thisTransform;
	
	public PlayerController linktoPlayerController;
	
	public Lightning linktoLightning;

	public virtual void Awake () 
	{
		thisTransform = transform;
		linktoPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		
		if(linktoLightning)
		{
			// The lightning starts hidden and disabled until a hit shows it.
			linktoLightning.SetActive(false);
			linktoLightning.enabled = false;
		}
	}

	public virtual void Start () 
	{
	}

	public virtual void OnTriggerEnter2D (Collider2D hit) 
	{
		if(hit.tag == "Player")
		{
			linktoPlayerController.DoDamage(playerDamage, thisTransform.position, playerStun, 
			playerStunTime, playerFling, playerFlingForce);
			
			// A shake only happens for a positive intensity, so the default of 0 turns it off.
			if(screenShakeIntensity > 0)
				linktoPlayerController.CameraShake(screenShakeIntensity,screenShakeAttenuation, true);
			
			if(linktoLightning)
			{
				linktoLightning.SetTarget(hit.gameObject.transform);
				StartCoroutine(SetLightning());
			}	
		}
		
		// This is checked apart from the player branch, so with damageEnemy and superExplosion
		// both on, a player hit also receives SuperExplosion.
		if(damageEnemy) 
		{
			if(superExplosion)
				hit.gameObject.SendMessage("SuperExplosion",SendMessageOptions.DontRequireReceiver);
			
			if(hit.GetComponent(typeof(Collider2D)).GetComponent(typeof(EnemyScript)) as EnemyScript )
			{
				EnemyScript enemy = (EnemyScript)hit.GetComponent(typeof(Collider2D)).GetComponent(typeof(EnemyScript));
				// Enemies get the same damage values as the player plus an extra argument of 5.
				enemy.DoDamage(playerDamage, thisTransform.position, 
				playerStun, playerStunTime, playerFling, playerFlingForce, 5);
				
				if(linktoLightning)
				{
					linktoLightning.SetTarget(hit.gameObject.transform);
					StartCoroutine(SetLightning());
				}		
			}
		}
	}
	
	public virtual void Stop()
	{
		linktoLightning.SetActive(false);
		linktoLightning.enabled = false;
	}
	
	public virtual System.Collections.IEnumerator SetLightning()
	{
		linktoLightning.SetActive(true);
		linktoLightning.enabled = true;
		
		yield return new WaitForSeconds(0.75f);
		
		linktoLightning.SetActive(false);
		linktoLightning.enabled = false;
	}
}
