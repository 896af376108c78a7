using System.Collections ;

/**
 * This script is used by destructable walls that explode after 3 hits, and can damage enemies also.
 * */

using System.Collections.Generic ;
using UnityEngine ;
using LanleLia.Utility;

public class Destructable : MonoBehaviour {
	public int life;
	public ParticleSystem[] explosions;
	public Transform explosionAudio;
	public StateSaver linkToStateSaver;
	public bool destroyWithTurbo;
	public bool destroyWithSuperExplosion;
	public GameObject[] influencedObjects;
	
	public virtual void  Start (){
		if(transform.GetComponent(typeof(StateSaver))) linkToStateSaver=(StateSaver)transform.GetComponent(typeof(StateSaver));
	}
	/**
	 * Did actual damage
	 * */
	public virtual void DoDamage ( int damage ){
		// Walls marked for turbo or super explosion ignore ordinary damage until those handlers
		// clear the flag.
		if(! destroyWithSuperExplosion && ! destroyWithTurbo){
		// Only a damage value of 2 counts; with life 6 the wall falls on the third hit.
		if(damage==2){
			life -=damage;
			StartCoroutine(ChangeColor());
			if(life<=0){
				foreach(ParticleSystem go in explosions){
					go.Play();
					// One explosion sound per particle system, at its x and y with z set to 0.
					PoolManager.Pools["DestructableWall"].Spawn(explosionAudio,new Vector3(go.transform.position.x,go.transform.position.y,0),Quaternion.identity);
				}
				for(int ii =0;ii<influencedObjects.Length;ii++){
					if(influencedObjects[ii]) influencedObjects[ii].SendMessage("Explode",SendMessageOptions.DontRequireReceiver);
				}
				// State 1 records the wall as destroyed.
				if(linkToStateSaver)linkToStateSaver.SaveState(1);
				Destroy(gameObject);
			}
		}
		}
	}
		/**
	 * Added for when the player might be reverting the missiles of the enemeis with the
	 * Torpedo of Fury Rune, we need to check and activate.
	 * */
	public virtual void TurboHit(){
		// The flag is cleared before DoDamage so the turbo hit passes the check there.
		if(destroyWithTurbo){destroyWithTurbo=false;DoDamage(2);}
	}
	
	/**
	 * This function is called specifically on Enemies that dont exploe with 2 hits. They
	 * have to be arrived with 3 hits, but if the Rune of Super Explosion is ON. They Die with
	 * any amount of hits.
	 */
	public virtual void SuperExplosion(){
		OnScreenLog.Add("MessageReceived");
		if(destroyWithSuperExplosion){
			destroyWithSuperExplosion=false;
			// Clearing the flag first lets this damage pass the check in DoDamage.
			DoDamage(2);
		} else DoDamage(2);
	}
		/**
	 * Changes the color of the Wall when the wall is hit.
	 * */
	public virtual IEnumerator ChangeColor(){
		((Renderer)GetComponent(typeof(Renderer))).material.color=Color.red;
		yield return new WaitForSeconds(.1f);
		((Renderer)GetComponent(typeof(Renderer))).material.color=Color.white;
	}

}//End Script
