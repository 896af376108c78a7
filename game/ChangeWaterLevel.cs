using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ChangeWaterLevel : MonoBehaviour {

	//This script is used by Unity events when the frog has pressed a button
	//Will either:
	//Raise water
	//Lower water


	public float maxLevel;
	public float minLevel;

    public float currentLevel;
    public GameObject waterObject;
	public Water2D linkToWaterScript;


	// Use this for initialization
	void Start () {
		//need to get the variable from the script
		currentLevel = linkToWaterScript.currentWaterLevel;
	}

	//This function MUST have only one float parameter
	//To meet the requirement of Invoke
	//Need to add this function to Unity Events
	void ChangeLevel (float val) {

		// Stops any rise or fall already running so two coroutines never set the height at once.
		StopAllCoroutines();

		//update current level in case it was modified in the editor mid game
		currentLevel = linkToWaterScript.currentWaterLevel;
		
		// Have the currentLevel equal the desired val
		if (val != currentLevel) {
			StartCoroutine("SetWaterLevel", val);
		}
	}

	IEnumerator SetWaterLevel(float val) {
		float Cfinish = val;
		float time = 20;
		float i = 0;
		// i goes from 0 to 1 over 20 seconds, so rate is 0.05 per second.
		float rate = 1 / time;

		while (i < 1) {
			i += Time.deltaTime * rate;
            // Eases from the level read at call time to val. SmoothStep clamps i above 1, so the
            // last frame lands exactly on val.
            linkToWaterScript.SetHeight(Mathf.SmoothStep (currentLevel, Cfinish, i));

			if (i < 1) {
				yield return 0;
			}
		}
	}
}
