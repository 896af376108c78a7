using UnityEngine ;
/**
 * Turns the linked object on or off when this object enters or leaves the water.
 * */

public class DissolveInWater : MonoBehaviour {
	public GameObject coll;
	public bool create;

	public virtual void  OnTriggerEnter ( Collider _collider ){
		// 3D trigger callback; create true shows coll in water, false hides it.
		if(_collider.gameObject.tag=="Water")
			if(create) coll.SetActive(true);
			else coll.SetActive(false);
	}
	
	/**
	 * Trigger exit from the water.
	 * */
	public virtual void  OnTriggerExit ( Collider _collider ){
		// Exit reverses what enter did.
		if(_collider.gameObject.tag=="Water")
			if(create)coll.SetActive(false);
			else coll.SetActive(true);
	}
}
