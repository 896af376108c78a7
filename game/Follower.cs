/*
 * Chases a target found by tag. Once activated by the player's trigger or by becoming visible,
 * each physics step turns it toward the target and pushes it forward. LateUpdate caps its speed at
 * maxVelocity and pins it to z 0. Missile hits cost 2 life, player contacts send DoDamage 10 to
 * the player, and at zero life it explodes and is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Runtime.CompilerServices;

[Serializable]
public class Follower : MonoBehaviour
{
    private float zLimit;

    private float vel;

    private float rot;
    private int live;
    public GameObject boom;
    public bool isactive;
    public string targetTag;
    public Transform targetTrans;
    public float maxVelocity;
    private float sqrMaxVelocity;
    public Quaternion targetRot;
    public float rotSpeed;
    public float life;
    private Transform trans;
    private Transform trailtransform;
    private Rigidbody missilerigid;

    public void Awake()
    {
        GameObject target = GameObject.FindWithTag(targetTag);

        if (target)
            targetTrans = target.transform;
		
        missilerigid = GetComponent(typeof(Rigidbody)) as Rigidbody;
		missilerigid.Sleep();
        trans = transform;
        boom = GameObject.Find("Explosion");
        vel = 10;
        // Squared once so LateUpdate can compare squared speeds without a square root.
        sqrMaxVelocity = maxVelocity * maxVelocity;
	}

    public void OnEnable()
    {
        vel = 5;
    }

    public void FixedUpdate()
    {
        if (isactive)
            {
                SmoothRotation(targetTrans.position, rotSpeed);

                // An impulse of 5 along the facing on every step keeps accelerating it; only the
                // LateUpdate cap bounds the speed.
                missilerigid.AddRelativeForce(Vector3.forward * 5, ForceMode.Impulse);
            }
    }

    public void LateUpdate()
    {
        Vector3 vel = missilerigid.velocity;
        // E.g. a maxVelocity of 8 gives 64; a velocity of (6, 6, 0) has 72, so it is rescaled to
        // length 8 in the same direction.
        if (vel.sqrMagnitude > sqrMaxVelocity)
            missilerigid.velocity = vel.normalized * maxVelocity;
  
        // Puts the body back on the z 0 plane after physics may have moved it in depth.
        if(trans.position.z !=0)
        {
            int i =0;
            Vector3 posi = trans.position;
            posi.z = i;
            trans.position = posi;

        }


    }

    public void DoDamage(float damage)
    {
		life -= damage;
			
        if (life <= 0)
        {
            // DoDamage destroys the enemy directly, skipping the explosion that a collision at
            // zero life produces.
            Destroy(gameObject);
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
        if (collision.gameObject.tag == "Missile")
            {
                life -= 2;
            }
        
        if (collision.gameObject.tag == "Player")
            {
                // DontRequireReceiver lets the message go unanswered, without an error, if the
                // player has no DoDamage.
                collision.collider.gameObject.SendMessage("DoDamage", 10, SendMessageOptions.DontRequireReceiver);
            }

        if (life <= 0)
        {
			boom.transform.position =transform.position;
			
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
        Destroy(gameObject);
    }

    public void SmoothRotation(Vector3 targetPos, float rotSpeed)
    {
        targetRot.y = targetPos.y;
        targetRot.x = targetPos.x;

        targetRot = Quaternion.LookRotation(targetPos - trans.position);
        trans.rotation = Quaternion.Slerp(trans.rotation, targetRot, Time.deltaTime * rotSpeed);
    }
}
