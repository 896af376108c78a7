using System.Collections ;
using System.Collections.Generic ;
using UnityEngine ;
/**
 * Attach to the Ruin Entrance game object, to show the player how many keys th need on the pillar and how many keys
 * they currently have. When the player has all the keys, it causes the ruin to open. Lights are positioned per col/Side
 * at the front of the ruin.
 * */

public class DoorKeyLights : MonoBehaviour {
	public GameObject[] redIndicator;
	public GameObject[] greenIndicator;
	public bool allLights;
	public Transform triangleTrigger;
	public AudioSource audioLightOn;
	public AudioSource audioBad;
	public int totalLights;
	//Init
	public virtual void Awake () {
		//Set up all lights g/r.
		for(int ii=0;ii<redIndicator.Length;ii++)
		{
			GameObject red = redIndicator[ii];
			GameObject green = greenIndicator[ii];
			if(red) red.SetActive(false);
			if(green) green.SetActive(false);
			// Slots 0 through totalLights start red; slots past it stay off.
			if(red && ii<=totalLights) red.SetActive(true);
			if(green && ii<=totalLights) green.SetActive(false);
		}
	}


	/**
	 * If the player has all the keys we light all the lights so he can see hos many keys he has
	 * again on screen
	 * */
	public virtual void LightAll(){
		//Already at max so turn on all
		allLights=true;
		//Run loop and turn lights in order
		for(int ii=1;ii<redIndicator.Length;ii++)
		{
			GameObject red=redIndicator[ii];
			GameObject green=greenIndicator[ii];
			// Slot 0 is the overall light, set after the loop; slots 1 through doorKeys turn
			// green, none past totalLights.
			if(ii<=GameClass.doorKeys){
				if(red)
					if( ii<=totalLights)red.SetActive(false);
				if(green)
					if( ii<=totalLights)green.SetActive(true);
			}
		}
		// The overall light stays red until doorKeys reaches totalLights.
		redIndicator[0].SetActive(true);
		greenIndicator[0].SetActive(false);
		if(GameClass.doorKeys>=totalLights){
			redIndicator[0].SetActive(false);
			greenIndicator[0].SetActive(true);
		}
	}

	/**
	 * Turn lights ON for the keys the player has, opening the door when he has enough.
	 * Increments lights with time for a cool effect.
	 * */
	public virtual IEnumerator CheckLights ()
	{
		// With no keys the player is turned away at once, with no light sequence.
		if(GameClass.doorKeys==0){
			triangleTrigger.SendMessage("InTriggerFalse");
			audioBad.Play();
		} else { 

		// Once allLights is set, later checks skip the animation and go straight to opening.
		if(!allLights){
		for(int ii=1;ii<redIndicator.Length;ii++)
		{
			GameObject red = redIndicator[ii];
			GameObject green = greenIndicator[ii];

			if(ii<=GameClass.doorKeys){
				// Each light takes one second, half before it changes and half after, so 3 keys
				// take 3 seconds.
				yield return new WaitForSeconds(.5f);
				if(red)
					if( ii<=totalLights)red.SetActive(false);
				if(green)
					if( ii<=totalLights){
						audioLightOn.Play();
						green.SetActive(true);
					}
				yield return new WaitForSeconds(.5f);
			}
		}
		redIndicator[0].SetActive(true);
		greenIndicator[0].SetActive(false);

		}
		
		// Enough keys: the overall light turns green, the door opens, and allLights skips the
		// sequence next time.
		if(GameClass.doorKeys>=totalLights){
			allLights=true;
			redIndicator[0].SetActive(false);
			greenIndicator[0].SetActive(true);
			triangleTrigger.SendMessage("OpenDoor");
		} 
			
		// Too few keys: after a short pause slots 1 through totalLights return to red.
		if(!allLights) {
			yield return new WaitForSeconds(.5f);
			triangleTrigger.SendMessage("InTriggerFalse");

			audioBad.Play();

			//show all lights are red
			for(int hh=1;hh<redIndicator.Length;hh++){
				GameObject red2 = redIndicator[hh];
				GameObject green2 = greenIndicator[hh];
				if(red2) red2.SetActive(false);
				if(green2) green2.SetActive(false);
				if(red2 && hh<=totalLights) red2.SetActive(true);
				if(green2 && hh<=totalLights) green2.SetActive(false);
			
			}

		}
		}
	}
}//End Script
