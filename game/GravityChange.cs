using UnityEngine;

[System.Serializable]
public class GravityChange : MonoBehaviour {
	public bool attract;							// Variable of Attract or Repel
	public float force;								// Variable of Force
	public bool allDir;								// Is the trigger 360 or up?

	void Start(){
		// The sign is flipped once at start, so changing attract later does not switch between
		// pull and repel.
		if (!attract) {								// In case that we need it to Repel we change the -/+ of the force
			force = -force;
		}
	}

	void OnTriggerStay (Collider other){			// If we keep pressing inside
		if (other.attachedRigidbody) {
			if (allDir) {
				var direction = transform.position - other.transform.position;
				direction.Normalize();
				other.attachedRigidbody.AddForce (direction * force, ForceMode.Acceleration);	//Directions will come based on the character position coordinates	
			} else {
				// Without allDir the push is along the trigger's down axis, so attract pulls
				// toward -up and repel pushes toward up.
				other.attachedRigidbody.AddForce (-transform.up * force, ForceMode.Acceleration);
			}
		}
	}
}
