using UnityEngine;

[System.Serializable]
public class FormaCubeTrigger : MonoBehaviour {
	public bool poweredUp;						
	public bool turnedOn;						
	public GameObject triggerDoor;				
	public Transform thisTransform;				

	public Transform formaTransform;			
	public StateSaver linkToStateSaver;
	public FormaCube linkToFormaCube;	
	public GameObject formaCubeObj;
	
	void Start (){
		// A saved state of 1 restores the powered and switched-on state and shows the cube, so the
		// door is not sent damage again.
		if (linkToStateSaver.state == 1) {
			poweredUp = true;
			turnedOn = true;
			formaCubeObj.SetActive(true);
		}	
	}

	void OnTriggerEnter2D  (  Collider2D  other  ){
		Debug.Log ("Trigger");
		if (other.GetComponent(typeof(Collider2D)).GetComponent(typeof(FormaCube)) && !poweredUp) {
			Debug.Log ("f8Cube");
			linkToFormaCube = other.GetComponent(typeof(Collider2D)).GetComponent(typeof(FormaCube)) as FormaCube;			//LINKEA EL SCRIPT FORMACUBE
			// Only a cube that follows the player and is not already powering another trigger is
			// taken; poweredUp then blocks any later cube.
			if ((linkToFormaCube.followPlayerFriendly) && (!linkToFormaCube.poweringUpTrigger)) {											//SI ESTA SIGUIENDO Y NO LO HAN ASTRIADO YA
				poweredUp = true;																								//CAMBIA VARIABLE XA ENTRAR EN EL ESTADO UPDATE
				linkToFormaCube.PowerUpTrigger (transform);																		//INDICA AL CUBO QUE SE VA ASTRIAR
				formaTransform = other.transform;																				//SELECCIONA EL CUBO
			}
		}
	}
	
	void Update() {
		if ((poweredUp) && (!turnedOn)) {
				// The door gets its message once, when the cube comes within 0.1 units; turnedOn
				// stops repeats.
				if (Vector2.Distance (formaTransform.position, thisTransform.position) <= 0.1f) {
				turnedOn = true;				
				triggerDoor.SendMessage ("DoDamage", 2);				
			}
		}	
	}

}
