/*
 * Drives a pooled enemy that hops toward a target found in Awake by the name held in targetTag.
 * Once activated by the player's trigger or by becoming visible, Update counts frames and applies
 * an impulse toward the target every timeFlyOn frames. The body faces the target's x and y at
 * depth -10. DoDamage spawns pooled blood and despawns the enemy at zero life, and touching the
 * player hurts them through their PlayerController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Runtime.CompilerServices;

[Serializable]
public class Flyer : MonoBehaviour
{
    private float zLimit;

    public float vel;

    private float rot;
    private int live;
    public GameObject boom;
    public bool isactive;
    public float timeFly;
    public float timeFlyOn;
    public Vector3 forceDirection;
    public Vector3 forceDirectionNormalized;

    public float playerDamage;
    public bool playerStun;
    public float playerStunTime;
    public bool playerFling;
    public float playerFlingForce;

    public ParticleSystem bloodObject;
    public string targetTag;
    public Transform targetTrans;
    public float maxVelocity;
    private float sqrMaxVelocity;
    public Quaternion targetRot;
    public float rotSpeed;
    public float life;
    public PlayerController linktoPlayerController;
    private Transform thisTransform;
    private Rigidbody thisRigidbody;
    private Transform trailtransform;

    public void Awake()
    {
        thisTransform = GetComponent(typeof(Transform)) as Transform;
        thisRigidbody = GetComponent(typeof(Rigidbody)) as Rigidbody;

        GameObject target = GameObject.Find(targetTag);

        if (target)
		    targetTrans = target.transform;

		thisRigidbody.Sleep();

        boom = GameObject.Find("Explosion");

		// Starting one below timeFlyOn makes the first active Update reach timeFlyOn and launch at
		// once.
		timeFly = timeFlyOn - 1;

        // targetTrans must be found above or set in the Inspector, or this line throws.
        linktoPlayerController = targetTrans.GetComponent("PlayerController") as PlayerController;
	}

    public void OnEnable()
    {
        thisRigidbody.Sleep();
    }

    public void Update()
    {
        thisTransform.LookAt(new Vector3(targetTrans.position.x, targetTrans.position.y, -10f));

		if (isactive)
        {
			timeFly +=1;

			// With timeFlyOn 30, the counter runs from 0 to 30, so launches come every 30 frames
			// and their rate follows the frame rate.
			if (timeFly == timeFlyOn )
			{
                forceDirection = targetTrans.position - thisTransform.position;
                forceDirectionNormalized = forceDirection.normalized;

                // The impulse is vel times deltaTime along the normalized direction, flattened to
                // x and y.
                thisRigidbody.AddForce(new Vector3(forceDirectionNormalized.x * vel * Time.deltaTime, forceDirectionNormalized.y * vel * Time.deltaTime, 0), ForceMode.Impulse);

				timeFly = 0;
			}
        }
	}

    public void LateUpdate()
    {
    }

    public void DoDamage(float damage)
    {
		life -= damage;
			
        if (life <= 0)
        {
            // Blood spawns at the enemy's x and y but at a fixed depth of -9.
            Vector3 tempPos = new Vector3(thisTransform.position.x, thisTransform.position.y, -9);
            PoolManager.Pools["PoolManager"].Spawn(bloodObject, tempPos, thisTransform.rotation);

            DeSpawn();
        }
	}
	
	public IEnumerator ChangeColor()
	{
		(GetComponent(typeof(Renderer)) as Renderer).material.color = Color.red;
		
        yield return new WaitForSeconds(0.1f);
		
        (GetComponent(typeof(Renderer)) as Renderer).material.color = Color.white;
		
    }
	
	public void OnTriggerEnter(Collider trigger)
	{
		// Entering the player's trigger or becoming visible switches the hopping on; nothing here
		// switches it off.
		if (trigger.CompareTag ("PlayerTrigger")) {
			isactive = true;
		}
	}

    public void OnBecameVisible()
    {
        isactive = true;
    }

    public void OnBecameInvisible()
    {
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            linktoPlayerController.DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce);
        }
        // Any collision checks life, so an enemy at or below zero explodes here, using the shared
        // Explosion object moved to this position.
        if (life <= 0)
        {
            boom.transform.position =thisTransform.position;
            ((ParticleEmitter)boom.GetComponent(typeof(ParticleEmitter))). Emit ();
            DeSpawn();
		}
	}
	
	public IEnumerator Killme()
	{
		yield return new WaitForSeconds(5);

		DeSpawn();
	}
	
	public IEnumerator ActivateTrail()
	{
		yield return new WaitForSeconds(0.3f);
	}
    
    public void DeSpawn ()
    {
        // Returns this instance to the PoolManager pool instead of destroying it.
        PoolManager.Pools["PoolManager"].Despawn(transform);
    }

    public void SmoothRotation(Vector3 targetPos, float rotSpeed)
    {
        targetRot.y = targetPos.y;
        targetRot.x = targetPos.x;

        // Slerp turns the body a deltaTime * rotSpeed fraction of the way toward targetPos on each
        // call.
        targetRot = Quaternion.LookRotation(targetPos - thisTransform.position);
        thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, targetRot, Time.deltaTime * rotSpeed);
    }
}
