/*
 * Plays the named swarm animation the first time a Player-tagged collider enters; later entries
 * are ignored.
 */
using UnityEngine;

[System.Serializable]
public class SwarmEnd : MonoBehaviour {

	public Animation SwarmAnim;
	
	public bool started;
	
	public string animName;
	
	public GameObject swarmObj;
	
	public void OnTriggerEnter2D(Collider2D trigger) {
		if(trigger.CompareTag("Player") && !started) {
			started = true;
			SwarmAnim.Play(animName);
		}
	}
	
}
