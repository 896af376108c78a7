/*
 * A pickup that grants a named power. Start destroys it if SaveClass already holds 1 under
 * powerName. On contact it spawns pickup particles and sound from PlayerPool, records the charge,
 * grants the power through GameClass and PlayerController, then destroys itself.
 */
using UnityEngine;
using PathologicalGames;

[System.Serializable]
public class SuperCharge : MonoBehaviour {
	
	public Transform thisTransform ;
	
	public string powerName;
	
	public Transform powerSound ;
	
	public ParticleSystem baseParticle ;
	public ParticleSystem pickUpParticle ;
	
	public int particleNumber ;
	
	public PlayerController linktoPlayerController ;
	
	// Use this for initialization
	public void Start () {
		linktoPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();
		
		thisTransform = GetComponent<Transform>();
		if (SaveClass.GetInt(powerName) == 1 ) {
			if(baseParticle) baseParticle.Stop();
			Destroy (this.gameObject);
		}
		
	}
	
	/// <summary>
	/// There is no tag check, so any 2D collider entering the trigger collects it.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D other) {
		
		PoolManager.Pools["PlayerPool"].Spawn(pickUpParticle, new Vector3 (thisTransform.position.x,thisTransform.position.y,0.0f), Quaternion.identity);
		PoolManager.Pools["PlayerPool"].Spawn(powerSound, new Vector3 (thisTransform.position.x,thisTransform.position.y,0.0f), thisTransform.rotation);
		
		if(baseParticle) baseParticle.Stop();
		SaveClass.SetInt("SuperCharge",1);
		GameClass.SetPowerUp(powerName);
		linktoPlayerController.SuperCharge();

		Destroy (this.gameObject);
	}
	
}
