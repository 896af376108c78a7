/*
 * Spawns up to spawnNumber pooled flyers at its own position, every spawnTime seconds after
 * spawnStart, while its particle system plays. Becoming visible or a call to Activate starts it.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Runtime.CompilerServices;

[Serializable]
public class Flyer_Spawner : MonoBehaviour
{
    public string pool;
    public Transform flyerPrefab;
    public bool spawnOnBecameVisible = true;
    public int spawnNumber = 10;
    public float spawnStart;
    public float spawnTime;
    private Transform thisTransform;

    public void Awake()
    {
        thisTransform = GetComponent(typeof(Transform)) as Transform;
    }

    public void OnBecameVisible()
    {
        if (spawnOnBecameVisible)
        {
            ((ParticleSystem)GetComponent(typeof(ParticleSystem))).Play();

            // Cancelling first keeps a second trigger from running two spawn schedules at once.
            CancelInvoke("spawnObject");
            InvokeRepeating("spawnObject", spawnStart, spawnTime);
        }
    }

    public void OnBecameInvisible()
    {
    }

    public void Activate()        
    {
        ((ParticleSystem)GetComponent(typeof(ParticleSystem))).Play();

        CancelInvoke("spawnObject");
        InvokeRepeating("spawnObject", spawnStart, spawnTime);
    }

    public void spawnObject()
    {
        // Once the particles have died, the spawner destroys itself; Destroy takes effect after
        // the frame, so this call may still spawn.
        if (!((ParticleSystem)GetComponent(typeof(ParticleSystem))).IsAlive())
        {
            Destroy(gameObject);
        }
		
		if (spawnNumber >0)
        {
            Vector3 tempPos = thisTransform.TransformPoint(0, 0, 0);

            PoolManager.Pools[pool].Spawn(flyerPrefab, tempPos, Quaternion.identity);
		    // E.g. a spawnNumber of 10 gives ten spawns, after which calls only check the
		    // particles.
		    spawnNumber -=1;
		}
    }
}
