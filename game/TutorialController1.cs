/*
 * Plays the named clip when any collider enters, unless the Animation is already playing. Stops
 * all its animations when one leaves. Both calls are skipped if no Animation is assigned.
 */
using UnityEngine;

[System.Serializable]
public class TutorialController1 : MonoBehaviour {
	
	public GameObject tutorialObj;
	public Animation tutorialAnimation;
	public string animationName;
	
	public float delay;
	
	public void OnTriggerEnter()
	{		
		if(tutorialAnimation && !tutorialAnimation.isPlaying)
		{
			tutorialAnimation.Play(animationName);
		}
	}
	
	public void OnTriggerExit()
	{
		if(tutorialAnimation)
		{
			tutorialAnimation.Stop();
		}
	}
}
