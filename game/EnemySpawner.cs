/*
 * Spawns pooled flying enemies from this spawner on timers that Activate starts and Deactivate
 * stops. Enemies come either one at a time through SpawnNow or in bursts through StartBurstSpawn
 * and BurstSpawn. Each spawn goes through the Spawn coroutine. It checks the remaining count, the
 * water state and the distance from the linked EnemyScript, plays the spawn animation and waits
 * spawnWait. It then checks again that the spawner was not killed before spawning. With
 * spawnWithArray, enemies are tracked in spawnArray slots, so a new one appears only when a slot
 * is empty or inactive. Killed plays the death particles, shrinks the collider and hides the
 * petali objects.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour {

public string spawnPool; // Pool di spawn del nemico
public Transform flyerPrefab;

public bool limitNumber = false;
public int spawnNumber = 10;

public float spawnStart;
public float spawnTime;

public ParticleSystem spawnParticle;
public ParticleSystem spawnDeadParticle;

public Transform spawnAudio;

private Transform thisTransform;

public float spawnDistance;
public bool noDistance = false;


public float spawnWait;
public bool burstSpawn = false;
public int burstNumber;
public float burstTime; // tempo tra uno spawn e l'altro
public bool canSpawn = false;
public bool spawnWithArray;
public Transform[] spawnArray;

public Vector2 spawnPointModifier;
public Vector2 spawnArea;

public bool canSpawnUnderWater;
public bool canSpawnOverWater;

private Vector3 spawnPoint;

public EnemyScript linktoEnemyScript;

public Animation spawnerAnim;

public GameObject[] petali;

public CircleCollider2D coll;

public void Start () {

	thisTransform = GetComponent<Transform>();
	
	spawnPoint = thisTransform.TransformPoint(spawnPointModifier.x, spawnPointModifier.y, 0);

}

public void Activate () {

		// Cancelling first stops any earlier timers, so calling Activate twice does not double the
		// spawn rate.
		CancelInvoke();
		
		if(spawnDeadParticle && linktoEnemyScript.killed) {
			
			spawnDeadParticle.Play();
		
		}

		if(!burstSpawn) {
			InvokeRepeating("SpawnNow", spawnStart , spawnTime);
		} else {
			// In burst mode the first call comes at once and spawnStart is not used. Each call
			// starts a whole burst only if CheckDistance returns less than spawnDistance.
			InvokeRepeating("StartBurstSpawn", 0, spawnTime);
		}
    }
    
 	public void Deactivate () {
	 	
	 	if(spawnDeadParticle) {
		
		spawnDeadParticle.Stop();
		
		}
	 	
	 	
	 	
		CancelInvoke();

	}
	
	public void StartBurstSpawn () {
	
	float distance = linktoEnemyScript.CheckDistance();
	
	if(distance < spawnDistance ) {
		
			StartCoroutine(BurstSpawn());
		
		}
		
	}
 
 	public IEnumerator BurstSpawn () {
 		
 	for(int i = 0; i<burstNumber; i++) {
	
	 	StartCoroutine(Spawn());
	 		
		yield return new WaitForSeconds(burstTime);
		
		}
		
	}
	
	public void SpawnNow () {
	
	StartCoroutine(Spawn());
	
	}

	public IEnumerator Spawn () { // Nemico Volante
	
	
		// Example: with limitNumber set and spawnNumber 0, nothing spawns. Without limitNumber the
		// count can go below zero and is ignored. A spawner with neither water flag set never
		// spawns.
		if(((spawnNumber > 0 && limitNumber) || !limitNumber) && ((canSpawnOverWater && !linktoEnemyScript.isUnderWater) || (canSpawnUnderWater && linktoEnemyScript.isUnderWater) )) {
		
		float distance = linktoEnemyScript.CheckDistance();
		
	
		if(distance < spawnDistance || noDistance) {
		
		Vector2 tempSpawnArea = new Vector2();
		
		if(spawnArea.x != 0 || spawnArea.y != 0) {
		
		// With spawnArea (2,1), the enemy lands anywhere within ±2 on x and ±1 on y of the spawner
		// position plus spawnPointModifier.
		tempSpawnArea = new Vector2(Random.Range(-spawnArea.x, spawnArea.x),Random.Range(-spawnArea.y, spawnArea.y));
		}
		
		Vector3 spawnPoint = new Vector3(thisTransform.position.x + tempSpawnArea.x + spawnPointModifier.x, thisTransform.position.y + tempSpawnArea.y + spawnPointModifier.y, 0);
		
		Quaternion spawnRotation = thisTransform.rotation;
		
		if(spawnWithArray) {
			
			for(int i = 0; i<spawnArray.Length; i++) {
				
				if(spawnArray[i] == null || !spawnArray[i].gameObject.activeInHierarchy) {
					
					if(spawnerAnim) {
					
						spawnerAnim.Play("spawn");
					
					}
		
		yield return new WaitForSeconds(spawnWait);
		
		if(!linktoEnemyScript.killed && (spawnNumber > 0 || !limitNumber)) {
			
		if(spawnParticle) {
		spawnParticle.Play();
		}
		
		spawnArray[i] = PoolManager.Pools[spawnPool].Spawn(flyerPrefab,spawnPoint, Quaternion.identity);
			
		if(spawnAudio) {
			
		PoolManager.Pools[spawnPool].Spawn(spawnAudio, spawnPoint, Quaternion.identity);
		
		}
		
		spawnNumber = spawnNumber - 1;
		
		// Break stops after filling the first free slot, so each call spawns at most one enemy.
		break;
		
		}
		
		}
				
			}
			} else {
				
				if(spawnerAnim) {
					
						spawnerAnim.Play("spawn");
					
					}
				
				yield return new WaitForSeconds(spawnWait);
				
				if(!linktoEnemyScript.killed && (spawnNumber > 0 || !limitNumber)) { 
					
				if(spawnParticle) {
		spawnParticle.Play();
		}
				
				PoolManager.Pools[spawnPool].Spawn(flyerPrefab,spawnPoint, Quaternion.identity);
					
				if(spawnAudio) {
			
				PoolManager.Pools[spawnPool].Spawn(spawnAudio, spawnPoint, Quaternion.identity);
		
				}
		
				spawnNumber = spawnNumber - 1;
		
		}
		
			}
		
		}
		}
	
	}

	public void Killed() {
		
		if(spawnDeadParticle) {
		
		spawnDeadParticle.Play();
		
		}
		
		if(coll) {
		
		coll.radius = 0.5f;
		coll.offset = new Vector2(coll.offset.x, 0);
		
		}
	
	if(petali.Length > 0) {
	
	for(int p = 0; p<petali.Length; p++) {
	
		if(petali[p]) { 
			
			petali[p].SetActive(false);
			
		}
		
	}
	
	}
	
	}
}
