/*
 * Shows a tutorial prompt when something enters this trigger and removes the prompt for good when
 * it leaves. Start hides all three prompt objects and destroys this object if an attached
 * StateSaver already holds state 1. On PS4, PSP2, Windows and macOS players the tutorialPSVita
 * object appears once after delay. On other platforms tutorialObj and tutorialObj2 take turns
 * every delay seconds. Leaving the trigger saves state 1, hides everything and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialController : MonoBehaviour {
	public GameObject tutorialObj;
	public GameObject tutorialObj2;
	public GameObject tutorialPSVita;
	
	public float delay;
	
	public bool activateOnTrigger;
	
	public StateSaver linkToStateSaver;

	public void Start () {
		
		tutorialObj2.SetActive(false);
		tutorialObj.SetActive(false);
		tutorialPSVita.SetActive(false);
		
		// The cast yields null when no StateSaver is attached, and then no state is checked or
		// later saved.
		if(transform.GetComponent(typeof(StateSaver)) as StateSaver)
		{
			linkToStateSaver = transform.GetComponent(typeof(StateSaver)) as StateSaver;
			if(linkToStateSaver.state == 1)
			{
				// State 1 is what OnTriggerExit saves, so a tutorial already passed is removed
				// when the scene loads.
				Destroy(gameObject);
			}
		}

	}
	public void OnTriggerEnter(Collider trigger)
	{		
		if(activateOnTrigger)
		{
			// There is no tag check; each entry starts another independent coroutine chain.
			StartCoroutine(activateTutorial());
		}
	}
	public void OnTriggerExit(Collider trigger)
	{
		if(linkToStateSaver)
		{
			linkToStateSaver.SaveState(1);
		}
		
		tutorialObj2.SetActive(false);
		tutorialObj.SetActive(false);
		tutorialPSVita.SetActive(false);
		// Destroying the GameObject also ends every coroutine still running on this component.
		Destroy(gameObject);
	}

	public IEnumerator activateTutorialPSVita()
	{
		yield return new WaitForSeconds(delay);
		tutorialPSVita.SetActive(true);
	}
	
	public IEnumerator activateTutorial()
	{
		
		if(Application.platform == RuntimePlatform.PS4 || Application.platform == RuntimePlatform.PSP2 || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			yield return new WaitForSeconds(delay);
			tutorialPSVita.SetActive(true);
		}
		else
		{
			yield return new WaitForSeconds(delay);
			tutorialObj2.SetActive(false);
			tutorialObj.SetActive(true);
			
			// With delay 2, tutorialObj shows at 2s, tutorialObj2 at 4s, tutorialObj again at 6s,
			// and so on until the object is destroyed.
			tut2();
		}
		
	}
	
	public void tut2()
	{
		StartCoroutine(activateTutorial2());
	}
	
	public IEnumerator activateTutorial2()
	{
		yield return new WaitForSeconds(delay);
		tutorialObj2.SetActive(true);
		tutorialObj.SetActive(false);
		StartCoroutine(activateTutorial());
	}
	

}
