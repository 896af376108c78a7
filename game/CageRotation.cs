/*
 * Spins the transform by rotSpeed degrees per second on each axis, independent of frame rate.
 */
using UnityEngine;

[System.Serializable]
public class CageRotation : MonoBehaviour
{
	public Transform thisTransform;
	public Vector3 rotSpeed;

	public void  Update (){
		thisTransform.Rotate(rotSpeed*Time.deltaTime);
	}
}
