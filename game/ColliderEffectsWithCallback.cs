/*
 * A pooled 3D effect that, on spawn, clears its rotation and moves along vel in the XY plane. It
 * returns to its pool after time seconds, or sooner on any collision or trigger contact.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ColliderEffectsWithCallback : MonoBehaviour
{
	private Rigidbody thisRigidbody;

	private Transform thisTransform;

	public string poolName;

	public float time;

	public Vector2 vel;

	public virtual void Awake()
	{
		this.thisRigidbody = (Rigidbody)this.GetComponent(typeof(Rigidbody));
		this.thisTransform = this.transform;
	}

	public virtual IEnumerator OnSpawned()
	{
		this.thisTransform.eulerAngles = new Vector3(0f, 0f, 0f);
		// The 2D vel becomes a 3D velocity with a z of zero, which keeps the motion in the XY
		// plane.
		this.thisRigidbody.velocity = new Vector3(this.vel.x, this.vel.y, 0f);
		yield return new UnityEngine.WaitForSeconds(this.time);
		PoolManager.Pools[this.poolName].Despawn(this.transform);
	}

	public virtual void OnCollisionEnter()
	{
		PoolManager.Pools[this.poolName].Despawn(this.transform);
	}

	public virtual void OnTriggerEnter()
	{
		PoolManager.Pools[this.poolName].Despawn(this.transform);
	}

	public virtual void Main()
	{
	}
}
