using UnityEngine;

[System.Serializable]
public class FugaProgress : MonoBehaviour {

	public string keyName;
	public float percentage;
	public bool done;
	void Awake(){
		// A saved key means the percentage was already granted, so it is never added twice.
		if (SaveClass.Check(keyName)) {		//Checks if your key for fuga06 exists
			done = true;					//if so, done is equal to true.
		}	
	}

	void OnTriggerEnter2D  (  Collider2D  trigger  ){
		if (trigger.CompareTag ("Player")) {				//if the player enters the trigger, proceed.
			if (!done) {									//If the level itself is not completed, continue.
				GameClass.AddGamePercentage(percentage);
				done = true;								//Variable done is set to be true.
			}
		}
	}
}
