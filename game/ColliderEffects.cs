/*
 * Resets a pooled 2D effect each time it is spawned: rotation is zeroed, the velocity is set to
 * vel, and the effect returns to the poolName pool after time seconds.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ColliderEffects : MonoBehaviour
{
	private Rigidbody2D thisRigidbody;

	private Transform thisTransform;

	public string poolName;

	public float time;

	public Vector2 vel;

	public virtual void Awake()
	{
		// Awake caches the body once, before any pooled spawn calls OnSpawned.
		this.thisRigidbody = (Rigidbody2D)this.GetComponent(typeof(Rigidbody2D));
		this.thisTransform = this.transform;
	}

	public virtual void OnSpawned()
	{
		this.thisTransform.eulerAngles = new Vector3(0f, 0f, 0f);
		this.thisRigidbody.velocity = new Vector2(this.vel.x, this.vel.y);
		this.Invoke("DespawnThis", this.time);
	}

	public virtual void DespawnThis()
	{
		PoolManager.Pools[this.poolName].Despawn(this.transform);
	}

	public virtual void Main()
	{
	}
}
