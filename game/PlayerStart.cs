using System;
using UnityEngine;

[Serializable]
public class PlayerStart : MonoBehaviour 
{
	public Vector3 randomRotation;
	public float velocityX;
	public float velocityY;
	
	// Use this for initialization
	public virtual void Start ()
	{
		// ADD AN ARBITRARY VELOCITY
		((Rigidbody)	 GetComponent(typeof(Rigidbody))).velocity = new Vector3(velocityX, velocityY, 0f);

		// GENERATE A RANDOM ROTATION
		float rotationValue = UnityEngine.Random.value;
		float rotationValue2 = UnityEngine.Random.value;
		float rotationValue3 = UnityEngine.Random.value;
		// Each axis gets 0 to 1, and Update scales it to 0 to 100 degrees per second; for example,
		// 0.5 turns 50 degrees a second.
		randomRotation = new Vector3(rotationValue, rotationValue2, rotationValue3);
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		// ROTATE THE OBJECT
		transform.Rotate(randomRotation * 100 * Time.deltaTime);
	}
}
