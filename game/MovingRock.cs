/*
 * Moves a rock in a loop by switching its constant force between down and up on timed invokes.
 */
using UnityEngine;

[System.Serializable]
public class MovingRock : MonoBehaviour {
	public bool startActive;
	public Vector2 forceDown;
	public Vector2 forceUp;
	public float startTime;
	public float waitTimeUp;
	public float waitTimeFall;
	public bool dir;
	public ConstantForce2D cnstForce;
	
	public void Awake () {
		if(startActive)
			Activate();
	}
	
	public void Activate () {
		// Clearing pending invokes makes a repeat Activate restart the cycle instead of stacking
		// it: start 1, fall 2, up 3 gives down at 1, up at 3, down again at 6.
		StopAllCoroutines();
		CancelInvoke();
		Invoke("FallDown", startTime);
	}
	
	public void FallDown () {
		cnstForce.force = forceDown;
		Invoke("GoUp", waitTimeFall);
	}
	
	public void GoUp () {
		cnstForce.force = forceUp;
		Invoke("Wait", waitTimeUp);
	}
	
	public void Wait () {
		Invoke("FallDown", 0);
	}
}
