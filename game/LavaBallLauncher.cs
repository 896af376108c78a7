/*
 * Each OnSpawned call turns the launcher to Euler (270, 0, 0) and schedules one shot 3.9 seconds
 * later. The shot spawns projectile from the named pool at the launcher's position and rotation.
 */
using UnityEngine;
using System;

[Serializable]
public class LavaBallLauncher : MonoBehaviour {
	public string	pool;
	public Transform	projectile;
	Transform	thisTransform;
	
	public virtual void Awake () {
		this.thisTransform = ((Transform)(this.GetComponent(typeof(Transform))));
	}
	
	public virtual void OnSpawned () {
		this.thisTransform.eulerAngles = new Vector3(270f, 0f, 0f);
		Invoke("Shoot", 3.9f);
	}
	
	public virtual void Shoot () {
		PoolManager.Pools[this.pool].Spawn(this.projectile, this.thisTransform.position, this.thisTransform.rotation);
	}
}
