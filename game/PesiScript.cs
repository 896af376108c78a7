using UnityEngine;

// A weight of the scales puzzle (EnigmaPesi): a scale (BilanciaScript) adds up val of the weights
// lying still on it (isOnBilancia).
[System.Serializable]
public class PesiScript : MonoBehaviour {
	
	public bool isOnBilancia;
	public float val;
	
	// The puzzle is solved: a weight lying on its scale stays there.
	public virtual void EndPuzzle() {
		if (isOnBilancia) {
			Rigidbody2D body = (Rigidbody2D)GetComponent(typeof(Rigidbody2D));
			if (body) {
				// Velocity is zeroed before going kinematic so the weight stays where it lies.
				body.velocity = Vector2.zero;
				body.isKinematic = true;
			}
		}
	}
}
