/*
 * Makes a light flicker by switching all child objects, gathered once in Start, on and off. Blink
 * picks a random pattern, waits between 3 s and timing, then restarts itself through Reblink, so
 * it loops for the life of the component.
 */
using UnityEngine;
using System.Collections;


	[System.Serializable]
public class BlinkEffect : MonoBehaviour {
	
	public GameObject[] objCollection;
	public float timing;

	public void Start () {
		objCollection = new GameObject[transform.childCount];
		for(int i = 0; i < transform.childCount; i++){
			objCollection[i] = transform.GetChild(i).gameObject;
		}
		StartCoroutine(Blink());
	}
	
	public IEnumerator Blink () {
		
		int dualblink;
		// Rolls 0 to 3 give one 0.1 s blink, 5 to 6 go dark for 3 to 14 whole seconds, 7 to 9 give
		// a double blink, and 4 gives no blink.
		dualblink = Random.Range(0,10);
			
		if (dualblink < 4){
			LightOff();
			yield return new WaitForSeconds(0.1f);
			LightOn();
		}	
			
		if (dualblink >= 5 && dualblink < 7){
			LightOff();
			yield return new WaitForSeconds(Random.Range(3,15));
			LightOn();
		}
				
		if (dualblink >= 7){
			LightOff();
			yield return new WaitForSeconds(0.1f);
			LightOn();
			yield return new WaitForSeconds(0.1f);
			LightOff();
			yield return new WaitForSeconds(0.1f);
			LightOn();
		}
						
		yield return new WaitForSeconds(Random.Range(3.0f,timing));
		Reblink();
	} 
	
	public void Reblink() {
		StartCoroutine(Blink());
	}

	
	public void LightOn () {
		
		for (int i = 0; i < objCollection.Length; i++){
			GameObject newObj = objCollection[i];
			// Children that have been destroyed are skipped.
			if (newObj){
			
				newObj.SetActive(true);
			}
		
		}
	}
		
	public void LightOff () {
		
	for (int i = 0; i < objCollection.Length; i++){
			GameObject newObj = objCollection[i];
			if (newObj){
				

				newObj.SetActive(false);
			}
		}
	}


}
