/*
 * A pooled homing missile on 3D physics. Each time it is enabled it puts its rigidbody to sleep,
 * moves its trail to its position and starts a 15-second timer. Each physics step it turns toward
 * the tagged target and pushes itself forward. After each frame it caps its speed and keeps itself
 * on z = 0. On any hit it sends DoDamage 10, fires the shared "Explosion" emitter at its position
 * and returns to the "EnemyHomeMissile" pool.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyHomeMissileBehaviour : MonoBehaviour
{
	private float zLimit;
	private float vel;
	private float rot;
	private int live;

	public GameObject boom;
	public GameObject trail;
	public string targetTag;
	public Transform targetTrans;
	public float maxVelocity;
	private float sqrMaxVelocity;
	public Quaternion targetRot;
	public float rotSpeed;
	private Transform trans;
	private Transform trailtransform;
	private Rigidbody missilerigid;

	public void Start ()
	{
		// The target is looked up by tag once; if nothing has the tag, targetTrans keeps its
		// inspector value and FixedUpdate skips steering when that is null.
		GameObject target = GameObject.FindWithTag(targetTag);
		if (target)
			targetTrans = target.transform;
		// The squared cap lets LateUpdate compare sqrMagnitude without a square root; for example,
		// maxVelocity 20 gives 400.
		sqrMaxVelocity = maxVelocity*maxVelocity;
	}


	public void Awake ()
	{
		// Awake runs before OnEnable, so the rigidbody and transforms cached here are ready when
		// OnEnable uses them.
		missilerigid = GetComponent(typeof(Rigidbody))as Rigidbody;
		missilerigid.Sleep();
		trans = transform;
		trailtransform = trail.transform;
		// Every missile shares the one scene object named "Explosion"; a hit moves it instead of
		// creating a new one.
		boom = GameObject.Find("Explosion");
		vel = 10;
	}



	public void OnEnable ()
	{
		missilerigid.Sleep();
		trailtransform.position = trans.position;
		vel = 5;
		StartCoroutine(Killme());
	}



	public void FixedUpdate ()
	{
		if (targetTrans)
			SmoothRotation(targetTrans.position, rotSpeed);
		// An impulse of 4 is added along local forward every physics step, so speed keeps rising
		// until LateUpdate caps it.
		missilerigid.AddRelativeForce(Vector3.forward*4, ForceMode.Impulse);
	}



	public void LateUpdate ()
	{
		Vector3 currentVelocity = missilerigid.velocity;
		if (currentVelocity.sqrMagnitude > sqrMaxVelocity)
		{
			// Direction is kept and length cut to the cap; for example, (30,40,0) has length 50,
			// and with a cap of 20 it becomes (12,16,0).
			missilerigid.velocity = currentVelocity.normalized*maxVelocity;
		}
		// Turning toward the target can tilt forward out of the plane, so position z is forced
		// back to 0 each frame.
		if (trans.position.z != 0)
		{
			Vector3 position = trans.position;
			position.z = 0;
			trans.position = position;
		}
	}



	public void OnCollisionEnter ( UnityEngine.Collision collision )
	{
		// DontRequireReceiver lets objects without a DoDamage method be hit without an error.
		collision.collider.gameObject.SendMessage("DoDamage", 10, SendMessageOptions.DontRequireReceiver);
		boom.transform.position = transform.position;
		(boom.GetComponent(typeof(ParticleEmitter))as ParticleEmitter).Emit();
		DeSpawn();
	}



	public IEnumerator Killme ()
	{
		yield return new WaitForSeconds(15.0f);
		DeSpawn();
	}



	public IEnumerator ActivateTrail ()
	{
		yield return new WaitForSeconds(0.3f);
		trail.SetActive(true);
	}



	public void DeSpawn ()
	{
		PoolManager.Pools["EnemyHomeMissile"].Despawn(transform);
	}



	public void SmoothRotation ( Vector3 targetPos, float rotSpeed )
	{
		targetRot.y = targetPos.y;
		targetRot.x = targetPos.x;
		// Slerp moves a fraction of the way each step; for example, rotSpeed 5 with a step of 0.02
		// covers 10% of the remaining angle.
		targetRot = Quaternion.LookRotation(targetPos-trans.position);
		trans.rotation = Quaternion.Slerp(trans.rotation, targetRot, Time.deltaTime*rotSpeed);
	}



	public void Main ()
	{
	}
}
