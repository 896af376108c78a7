/*
 * Key-gated door: entering the trigger plays a key animation once per key in GameClass.doorKeys.
 * OpenDoor sends ChangeDirection to the doors, turns the light green and saves state 1. A saved
 * state of 1 on start lights all key lights and marks the trigger changed, so nothing replays.
 */
using UnityEngine;
using List=System.Collections.Generic;
[System.Serializable]
public class TriangleTrigger : MonoBehaviour
{
	public int numberOfKeys;
	
	public Transform[] doorCollection;
	
	public bool changed = false;
	
	public bool inTrigger = false;
	
	public Transform keyLights;	
	public Transform redLight;	
	public Transform greenLight;
	
	public GameObject key;
	
	public Animation keyAnimation;
	
	public ParticleSystem keyParticle;
	
	[HideInInspector]
	public StateSaver linkToStateSaver;
	
	public virtual void Start()
	{
		key.SetActive(false);
		greenLight.gameObject.SetActive(false);
		redLight.gameObject.SetActive(true);
		
		if(GetComponent(typeof(StateSaver)) as StateSaver)
   		{ 
   			linkToStateSaver = (StateSaver)transform.GetComponent(typeof(StateSaver));
   			
   			if(linkToStateSaver.state == 1)
   			{
   				if(keyLights)
					keyLights.SendMessage("LightAll");
				if(redLight)
					redLight.gameObject.SetActive(false);
				if(greenLight)
					greenLight.gameObject.SetActive(true);
					
   				changed = true;
   			}
   		}
		
	}
	
	public virtual System.Collections.IEnumerator OnTriggerEnter2D (Collider2D trigger) 
	{
		// inTrigger stays set after the sequence ends, and only InTriggerFalse clears it, so later
		// entries do nothing until then.
		if(!changed && !inTrigger)
		{
			inTrigger = true;
			
			keyLights.SendMessage("CheckLights");
			// Each key takes 1 s: 0.5 s of key animation, then a green blink and a particle burst,
			// then a 0.5 s pause. Three keys take 3 s.
			for(var i=1; i<=GameClass.doorKeys; i++)
			{
				key.SetActive(true);
				keyAnimation.Play("keyAnimation");
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(blinkLight());
				keyParticle.Play();
				key.SetActive(false);
				
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
	
	public virtual System.Collections.IEnumerator blinkLight () {
		// Shows green for 0.5 s and then returns to red, so each key gives one short flash.
		redLight.gameObject.SetActive(false);
		greenLight.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		redLight.gameObject.SetActive(true);
		greenLight.gameObject.SetActive(false);
	}
	
	public virtual void InTriggerTrue()
	{
		inTrigger = true;
	}
	
	public virtual void InTriggerFalse()
	{
		inTrigger = false;
	}
	
	public virtual System.Collections.IEnumerator OpenDoor()
	{
		for(var i = 0; i < doorCollection.Length; i++)
		{
			Transform d = doorCollection[i];
			if(d)
				d.SendMessage("ChangeDirection");
		}
		
		redLight.gameObject.SetActive(false);
		greenLight.gameObject.SetActive(true);
		
		changed = true;
		
		if(linkToStateSaver)
			linkToStateSaver.SaveState(1);
	
		yield return new WaitForSeconds(0.2f);
		
		redLight.gameObject.SetActive(false);
		greenLight.gameObject.SetActive(true);
	}
}
