/*
 * Reports trigger contacts to the Player object's PlayerController, which Start looks up: entry
 * passes thisTransform as the interest point, and exit clears it.
 */
using System;
using UnityEngine;

[Serializable]
public class PointOfInterest : MonoBehaviour 
{
	public Transform thisTransform;
	public PlayerController linktoPlayerController;
	
	public virtual void Start()
	{
		linktoPlayerController = (PlayerController) GameObject.Find ("Player").GetComponent ("PlayerController");
	}
	
	public virtual void OnTriggerEnter2D()
	{
		linktoPlayerController.SetInterestPoint(thisTransform);
	}
	
	public virtual void OnTriggerExit2D()
	{ 
		linktoPlayerController.NoInterestPoint();
	}
}
