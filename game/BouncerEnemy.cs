/*
 * Launches the enemy in a random 2D direction at a fixed speed and stops it on deactivation.
 */
using UnityEngine;

[System.Serializable]
public class BouncerEnemy : MonoBehaviour
{
	public Vector3 direction;
	public ParticleSystem eyeParticle;
	public float speed;
	public EnemyScript linktoEnemyScript;

	public void  Awake (){
			
	}

	public void Activate(){
		eyeParticle.Play();
		// Normalizing gives every launch the same speed whatever the random components.
		direction = new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),0);
		linktoEnemyScript.thisRigidbody.velocity = direction.normalized*speed;
	}

	public void  Deactivate (){
		eyeParticle.Stop();
		// Also removes particles already emitted.
		eyeParticle.Clear();
		((Rigidbody2D)GetComponent(typeof(Rigidbody2D))).Sleep();
	}
}
