/*-----------------------------
 
Questo oggetto spawna qualsiasi prefab. Può essere un muro, una scatola, un nemico ecc.
Inoltre può valutare se gli oggetti sono stati creati e poi eliminati o meno
 
___________________________*/


using UnityEngine;

/// <summary>
/// Spawns each objSpawnPrefab entry from its pool at the matching spawn point. objSpawnPoint,
/// objSpawnPools and objCollection must be at least as long as objSpawnPrefab.
/// </summary>
public class EnemySpawnTrigger : MonoBehaviour {

	public Transform[] objCollection;
	public Transform[] objSpawnPoint;								// gli oggetti verranno spawnati nelle posizioni date i questa variabile
	public string[] objSpawnPools;									// qui viene specificato a quale pool appartiene l'oggetto
	public Transform[] objSpawnPrefab;								// qui viene specificato il tipo di oggetto, meglio se prefab
	
	public GameObject[] objTarget;
	
	
	public ParticleSystem spawnParticle;
	public string spawnParticlePool;
	
	public bool spawnAtStart = false;
	public bool spawnOnce = false;
	public bool spawned = false;
	
	public bool triggerActivation = true;
	public bool deactivateAtStart = true;							// se attivato , gli oggetti all'inizio sono disabilitati
	public bool alsodeactivate = false;
	
	public bool checkForEmpty = false;
	
	public bool sendActivationMessage = false;
	public bool sendActivateObj = false;
	public bool sendDeactivateObj = false;
	
	public bool isActivated = true;
	
	public void SpawnObjects () {
		
		if(!spawned) {
		
		// With spawnOnce the flag stays set, so later calls do nothing until Activate clears it.
		if(spawnOnce) {
			
		spawned = true;	
			
		}
		
		for(int i=0; i<objSpawnPrefab.Length; i++) {
			
			if(spawnParticle) {
			
				// The particle keeps the point's x and y but always sits at z = -5.
				PoolManager.Pools[spawnParticlePool].Spawn(spawnParticle, new Vector3(objSpawnPoint[i].position.x, objSpawnPoint[i].position.y, -5), objSpawnPoint[i].rotation);
		
			}
			
			objCollection[i] = PoolManager.Pools[objSpawnPools[i]].Spawn(objSpawnPrefab[i],objSpawnPoint[i].position, objSpawnPoint[i].rotation );
			
			
		}
		
		// Polls once per second, starting at once.
		if(checkForEmpty) { InvokeRepeating("CheckForEmpty",0,1);
		}
		
		}
	}
	
	public void Start () {
			// Hides any objects already assigned before a spawnAtStart spawn runs. Here
			// sendActivateObj is the flag that gates the Deactivate message.
			if(deactivateAtStart) {
				isActivated = false;
			for(int i=0; i<objCollection.Length; i++) {
				GameObject temp = objCollection[i] ? objCollection[i].gameObject : null;
				if(temp) { // se è attivata, gli oggetti vengono disattivati all'avvio del gioco
					
					if(sendActivateObj) { 
						temp.SendMessage("Deactivate",SendMessageOptions.DontRequireReceiver);
					}
					
				temp.SetActive(false);
					
				}
			}
				
		}
			if(spawnAtStart) SpawnObjects();
	}
	
	public void Activate () {
		spawned = false;
	}
	
	public void Deactivate () {
		
		CancelInvoke();
		
		for(int i=0; i<objCollection.Length; i++) {
		
		if(objCollection[i]) { 
		
			objCollection[i].gameObject.SendMessage("KillFunction",SendMessageOptions.DontRequireReceiver);
		
		}
		
		// The slot is cleared even if it was already empty, so CheckForEmpty counts it as done.
		objCollection[i] = null;
		
	}
		
	}
	
	public void OnTriggerEnter2D(Collider2D trigger) {

			SpawnObjects();
			
		
		
	}
	
	public void OnTriggerExit2D(Collider2D trigger) {
		
			if(triggerActivation && alsodeactivate) { // se attivativa e se exit deve disattivare
			
				for(int i=0; i<objCollection.Length; i++) {
					GameObject temp = objCollection[i] ? objCollection[i].gameObject : null;
					if(temp) {
						
						if(sendDeactivateObj) { 
							temp.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
						}
						
					temp.SetActive(false);
						
					}
				}
			
			}
		
	}
	
	/// <summary>
	/// Counts the slots that are null or hold an inactive object. When all of them are, polling
	/// stops and every target gets DoorOpen. An empty objCollection never reaches the check, so it
	/// sends nothing.
	/// </summary>
	public void CheckForEmpty () {
		
		int empty = 0;
		
		for(int i=0; i<objCollection.Length; i++) {
		
		if(objCollection[i] == null)  {
				empty ++;
			if(empty == objCollection.Length) {
				
				CancelInvoke();
				
				for(int e = 0; e<objTarget.Length; e++) {
				GameObject target = objTarget[e];
				if(target) {
				
				target.gameObject.SendMessage("DoorOpen",SendMessageOptions.DontRequireReceiver);
				
				}
				
				}
				
			}
		}
		
        else if(!objCollection[i].gameObject.activeInHierarchy) {
            empty++;
            if(empty == objCollection.Length) {
				
				CancelInvoke();
				
				for(int e = 0; e<objTarget.Length; e++) {
				GameObject target = objTarget[e];
				if(target) {
				
				target.gameObject.SendMessage("DoorOpen",SendMessageOptions.DontRequireReceiver);
				
				}
				
				}
				
			}
        }
        
	}
	}
	
	public void DoorOpen () {
		
		SpawnObjects();
		
	}
	
	/// <summary>
	/// Switches the state each time it is called. The first call kills the spawned objects, and the
	/// next only lets spawning run again.
	/// </summary>
	public void ChangeDirection () {
		
		if(isActivated) {
			
		Deactivate();
		
		isActivated = false;
		
		} else {
		
		Activate();
		
		isActivated = true;
		
		}
		
	}
	
}
