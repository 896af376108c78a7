/*
 * A box that releases the swarm on its first hit. It hides its three renderers, collider and
 * particles, and tells the security door to change direction. It then plays the explosion and
 * swarm animation and enables the repulse object for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SwarmBox : MonoBehaviour {

	public bool changed;
	
	public GameObject swarmObj;
	public Animation SwarmAnim;
	public ParticleSystem explosionParticles ;
	
	public Collider2D coll ;
	public Renderer[] rend ;
	public ParticleSystem part ;
	
	public GameObject repulseObj;
	public GameObject securityDoor;
	
	public void Start () {
	}
	
	public IEnumerator DoDamage (int damage) {
		if ( !changed ) {
			changed = true;
			
			swarmObj.SetActive(true);
			securityDoor.SendMessage("ChangeDirection");
			rend[0].enabled = false;
			rend[1].enabled = false;
			rend[2].enabled = false;
			coll.enabled = false;
			part.Stop();

			explosionParticles.Play();
			repulseObj.SetActive(true);
			SwarmAnim.Play("SwarmInPosition");
			yield return new WaitForSeconds(0.5f);
			repulseObj.SetActive(false);
		}
	}
}
