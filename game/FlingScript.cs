/*
 * Launches a pooled projectile each time it is spawned, optionally at a random speed between
 * randomVelMin and randomVelMax. Awake has already cached its rigidbody and looked up an object by
 * targetTag.
 */
using UnityEngine;

[System.Serializable]

public class FlingScript : MonoBehaviour {
	
	public string pool;
	
	private float zLimit = 0;
	public float vel=22;
	private float rot = 0;
	private int live = 0;
	
	public bool randomVel;
	public float randomVelMin;
	public float randomVelMax;
	
	public string targetTag;
	public Transform targetTrans;
	public PlayerController linktoPlayerController;
	public float maxVelocity = 30f;
	private float sqrMaxVelocity;
	
	private Transform thisTransform;
	private Transform trailtransform;
	private Rigidbody2D missilerigid;
	
	public virtual void  Awake (){

		var target = GameObject.FindWithTag(targetTag);
		if(target)
			targetTrans = target.transform;
		
		missilerigid = (Rigidbody2D)GetComponent(typeof(Rigidbody2D));
		
		thisTransform = transform;
		
		if(targetTrans)
			linktoPlayerController = (PlayerController)targetTrans.GetComponent("PlayerController");

	}
	
	public virtual void OnSpawned(){
		
		// Float Random.Range includes both ends, so 10 and 20 give any speed from 10 to 20; vel
		// keeps the last rolled value.
		if(randomVel) vel = Random.Range(randomVelMin,randomVelMax);
	
		missilerigid.velocity = thisTransform.TransformDirection(Vector3.forward * vel);
		thisTransform.eulerAngles = new Vector3(0,0,0);
	}

	public virtual void Main() {}
	
	
}
