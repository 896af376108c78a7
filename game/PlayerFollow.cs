using System;
using UnityEngine;

[Serializable]
public class PlayerFollow : MonoBehaviour 
{
	public string targetTag;
	public GameObject target;
	public Transform targetTrans;
	public Transform thisTransform;
	
	// Start is called before the first frame update
	public virtual void Start()
	{
		// Find matches an object name, not a tag; if nothing matches, target is null and the next
		// line throws.
		target = GameObject.Find(targetTag);
		targetTrans = target.transform;
	}
	
	// Update is called once per frame
	public virtual void LateUpdate()
	{
		if(targetTrans && thisTransform)
		{
		   // Only x and y follow the target, so this object keeps its own z depth.
		   Vector3 position = thisTransform.position;
		   position.x = targetTrans.position.x;
		   thisTransform.position = position;
		   position = thisTransform.position;
		   position.y = targetTrans.position.y;
		   thisTransform.position = position;
		}
	}
}
