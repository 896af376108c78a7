/*
 * Fires pooled missiles from the enemy's position on a repeating timer, but only when an upward
 * 100-unit raycast first hits a Player-tagged collider.
 */
using UnityEngine;

public class EnemyShooter : MonoBehaviour
{

	public EnemyScript linkToEnemyScript;
	
	public float startfire;
	public float firerate;
	public Transform enemymissileprefab;
	
	public LayerMask layerToTest;

	public void Start () {
	
		InvokeRepeating("Shot",startfire,firerate);
		
	}
	
	public void Activate () {
	}
	
	public void Deactivate () {
		CancelInvoke ();
	}
	
	public void Shot () {
		
		RaycastHit hit = new RaycastHit();
		// Only the nearest hit on layerToTest counts, so anything nearer blocks the shot.
		if(Physics.Raycast(linkToEnemyScript.thisTransform.position ,Vector3.up, out hit, 100, layerToTest)) {
			
			if(hit.collider.gameObject.tag == "Player") {
				
				Vector3 tempPos = linkToEnemyScript.thisTransform.position;
				Quaternion tempRot = linkToEnemyScript.thisTransform.rotation;
				
				PoolManager.Pools["EnemyPool"].Spawn(enemymissileprefab,tempPos, tempRot);
				
			}
			
		}
				
	}
	
}
