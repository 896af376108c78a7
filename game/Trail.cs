/*
 * Pooled trail that, while follow is set, sits at local point (0, -0.1, 0.4) of the player's mesh
 * each frame and matches the mesh's rotation.
 */
using UnityEngine;
using List=System.Collections.Generic;

[System.Serializable]
public class Trail : MonoBehaviour
{
	public Transform thisTransform;
	public Transform playerTrans;
	
	public PlayerController linktoPlayerController;
	
	public bool follow = false;

	public virtual void Start()
	{
		thisTransform = (Transform)GetComponent(typeof(Transform));
		
		GameObject p = GameObject.Find("Player");
		if(p)
			linktoPlayerController = (PlayerController)p.GetComponent("PlayerController");
	}
	
	public virtual void OnSpawned () 
	{
		follow = true;
	}
	
	public virtual void Update()
	{
		if(follow)
		{
			thisTransform.position = linktoPlayerController.playerMeshTrans.TransformPoint(0,-0.1f,0.4f);
			thisTransform.rotation = linktoPlayerController.playerMeshTrans.rotation;
		}
	}
	
	public virtual void ActivateTrail()
	{
		follow = true;
	}
	
	public virtual System.Collections.IEnumerator CancelTrail()
	{
		// Following stops at once, but the trail stays where it is for 2 seconds before returning
		// to the Trails pool.
		follow = false;
		
		yield return new WaitForSeconds(2);
		
		PoolManager.Pools["Trails"].Despawn(transform);
	}
}
