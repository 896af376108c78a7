/*
 * Removes this object at once when continuing or when NewStart is 0, otherwise after 2.5 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Killtitle : MonoBehaviour {

	public IEnumerator Start () {
	if(SaveClass.GetInt("Continue") == 1 || SaveClass.GetInt("NewStart") == 0)
			Destroy(this.gameObject);

yield return new WaitForSeconds(2.5f);
Destroy(this.gameObject);
	}
}
