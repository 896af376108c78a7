/*
 * Returns a pooled sound to the pool named poolName after one clip length: Awake reads the length
 * and OnSpawned schedules Despawn.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundDespawn : MonoBehaviour
{
	public string poolName;
	public float vol;
	public AudioSource aud;
	public float clipLenght;
	
	public virtual void Awake()
	{
		aud = GetComponent(typeof(AudioSource)) as AudioSource;
		aud.playOnAwake = true;
		clipLenght = aud.clip.length;
	}
	
	public virtual void OnSpawned()
	{
		Invoke("Despawn", clipLenght);
	}
	
	public virtual void Despawn()
	{
		PoolManager.Pools[poolName].Despawn(transform);
	}
}
