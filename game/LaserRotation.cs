/*
 * Spins the assigned transform about Z at vel degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class LaserRotation : MonoBehaviour {

	public float vel;
	public Transform thisTransform;
		
	public void Update () {
		thisTransform.Rotate(Vector3.forward * Time.deltaTime * vel);
	}
}
