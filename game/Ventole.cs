/*
 * Spins each child about z at a speed picked once in Start. Random.Range(0,5) gives 0–4, so three
 * in five get maxSpeed, one triple, one reversed.
 */
using UnityEngine;

[System.Serializable]
public class Ventole : MonoBehaviour {

	public float maxSpeed;			
	public Transform[] objCollection;	
	public float[] objSpeed;			

	void Start (){
		// Sized to the child count at Start, so children added later are not spun.
		objCollection = new Transform[transform.childCount];   				
		objSpeed = new float[transform.childCount];							
		var n = 0;	
		var speed = 0.0f;			
		var randomSpeed = 0;		
		foreach (Transform c in transform){		
			randomSpeed = Random.Range (0,5);						
			speed = maxSpeed;								
			if (randomSpeed == 3) {									
				speed = maxSpeed * 3;
			}
			if (randomSpeed == 4) {
				speed = -maxSpeed;
			}									
			objSpeed[n] = speed;								
			objCollection[n++] = c.transform;					
		
		}
	}
	
	void Update(){
		for (var i = 0; i < objCollection.Length; i++) {
			objCollection[i].Rotate (Vector3.forward * objSpeed[i] * Time.deltaTime);
		}
	}
}
