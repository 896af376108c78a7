/*
 * Start runs as a coroutine that destroys this GameObject delay seconds after it begins.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialScript : MonoBehaviour {
	
	public float delay;
	
	public IEnumerator Start () {
		
		yield return new WaitForSeconds(delay);
		
		Destroy(gameObject);
	}
}
