/*
 * Drops rocks at random points along a stretch of a RageSpline. Start turns posStart and posEnd
 * into their nearest spline positions and caches the spline's collider. SpawnPoint then repeats,
 * started from Start when fallOnStart is set or later by SpawnRocks, until StopSpawn cancels it.
 * Each spawn takes a particle and a random rock prefab from "RockPool" and runs the rock's Setup
 * against the spline collider.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class RockFallManager : MonoBehaviour
{
	public RageSpline spline;
	public Collider2D splineCollider;
	public Transform posStart;
	public Transform posEnd;
	public float splineStart;
	public float splineEnd;
	public Vector3 splineVect;
	public Transform[] rockTransform;
	public ParticleSystem rockParticle;
	public Transform tempRock;
	public RockFall linkToRock;
	public bool doubleFall;
	public float doubleFallProbability;
	public float waitSecondFall;
	public bool fallOnStart;
	public float spawnTiming;
	public float spawnStartTime;

	// Use this for initialization
	public virtual void Start () {
	
	splineStart = spline.GetNearestSplinePositionWorldSpace(posStart.position, 100);
	splineEnd = spline.GetNearestSplinePositionWorldSpace(posEnd.position, 100);
	splineCollider = (Collider2D)spline.GetComponent(typeof(Collider2D));

	if(fallOnStart == true)
		{
			InvokeRepeating("SpawnPoint", spawnStartTime, spawnTiming);
		}
	
	}

	public virtual void  SpawnRocks (){

		InvokeRepeating("SpawnPoint", spawnStartTime, spawnTiming);
	}

	public virtual void  StopSpawn (){
		// Stops the repeating SpawnPoint, but a DoSpawnExtra coroutine that is already waiting
		// still spawns its rock.
		CancelInvoke();
	}

	public virtual void  SpawnPoint (){

		DoSpawn ();
		if(doubleFall == true)
			{
				// With doubleFallProbability 0.3, about 30% of spawns get a second rock after
				// waitSecondFall seconds.
				if(Random.Range (0.0f, 1.0f) <= doubleFallProbability)
					{
						StartCoroutine(DoSpawnExtra ());

					}

			}


	}


	public virtual void  DoSpawn (){

		splineVect = spline.GetPositionWorldSpace(Random.Range (splineStart, splineEnd));

		PoolManager.Pools["RockPool"].Spawn (rockParticle, new Vector3 (splineVect.x, splineVect.y, -15), Quaternion.identity) ;
		// Integer Random.Range excludes the length, so every index of rockTransform can be picked.
		tempRock = PoolManager.Pools["RockPool"].Spawn (rockTransform[Random.Range (0, rockTransform.Length)], new Vector3 (splineVect.x, splineVect.y, -10), Quaternion.identity);
		linkToRock = (RockFall)tempRock.GetComponent("RockFall");
		// The coroutine runs on this manager, not on the rock.
		StartCoroutine (linkToRock.Setup (splineCollider));
	}

	public virtual IEnumerator DoSpawnExtra (){


		yield return new WaitForSeconds (waitSecondFall);
		DoSpawn ();

	}
}
