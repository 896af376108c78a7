/*
 * Trail that copies a target transform's position and rotation each frame while follow is set. It
 * returns to the Trails pool either one second after CancelTrail or at once through
 * CancelTrailNow.
 */
using UnityEngine;
using List=System.Collections.Generic;

[System.Serializable]
public class TrailBomb : MonoBehaviour
{
	public TrailRenderer thisTrail;
	public Transform thisTransform;
	
	public Transform target;
	
	public bool follow = false;
	
	public Material originalMaterial;
	public Material altMaterial;

	public virtual void Awake()
	{
		thisTransform = (Transform)GetComponent(typeof(Transform));
	}
	
	public virtual void Update()
	{
		if(follow)
		{
			thisTransform.position = target.position;
			thisTransform.rotation = target.rotation;
		}
	}
	
	public virtual void ActivateTrail(Transform trs)
	{
		target = trs;
		// Snapping to the target before following starts keeps the trail from drawing a line from
		// its previous position.
		thisTransform.position = target.position;
		thisTransform.rotation = target.rotation;
		follow = true;
	}
	
	public virtual void CancelTrail()
	{
		follow = false;
		target = null;
		
		Invoke("Despawn",1);
	}
	
	public virtual void CancelTrailNow()
	{
		// Drops any pending delayed Despawn so it cannot run a second time.
		CancelInvoke();
		follow = false;
		target = null;
		Despawn();
	}
	
	public virtual void ChangeMaterial()
	{
		if(altMaterial)
			thisTrail.material = altMaterial;
	}
	
	public virtual void Despawn()
	{
		// Restoring originalMaterial undoes ChangeMaterial, so a reused instance starts with its
		// normal material.
		thisTrail.material = originalMaterial;
		PoolManager.Pools["Trails"].Despawn(transform);
	}
}
