using UnityEngine ;

/** 
 * Trails and cube enemies work with this code
 * It simply follows the attached target
 */

public class CubeTrail : MonoBehaviour {
	public Transform thisTransform;
	public bool follow;
	public Transform target;
	public float timeToCancel;
	public string poolName;

	//Start Init
	public virtual void Start () {
		thisTransform = (Transform)GetComponent(typeof(Transform));
	}
	
	//Update Logic
	public virtual void Update () {
		if(follow){
			// target must be set while follow is true; CancelTrail and CancelTrailNow clear both
			// together.
			thisTransform.position = target.position;
			thisTransform.rotation = target.rotation;
		}
	}

	/**
	 * Turns on the trail (called when spawning this object)
	 * @param: Transform trs -> target
	 */
	public virtual void ActivateTrail (Transform trs){
		target = trs;
		// Snaps to the target at once, so the pooled object does not show at its old spot until
		// the next Update.
		thisTransform.position = target.position;
		thisTransform.rotation = target.rotation;
		follow = true;
	}
	
	/**
	 * Cancel the trail after a certain time
	 */ 
	public virtual void CancelTrail (){
		follow = false;
		target = null;
		Invoke("Despawn",timeToCancel);
	}

	/**
	 * Cancel trail calling Despawn
	 */
	public virtual void CancelTrailNow(){
		// Stops a pending delayed Despawn from CancelTrail, so the object is not despawned twice.
		CancelInvoke();
		follow = false;
		target = null;
		Despawn();
	}

	/**
	 * Despawns this object back to the pool
	 */
	public virtual void Despawn(){
		// poolName must match a pool key in PoolManager.Pools.
		PoolManager.Pools[poolName].Despawn(transform);
	}
}//End Class
