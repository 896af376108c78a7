/*
 * Handles an explosion. Explosion plays the blast sound and particles, damages everything in range
 * through Blast, and fades the ripple shader's _RefractionIntensity from startValue to 0 over
 * rippleTime.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RoccosigfriedReceiver: MonoBehaviour
{
	
	public float explosionRange;
	public LayerMask layerExplosion;
	
	public ParticleSystem particleExplosion;
	public float rippleTime;
	public float startValue;

	public Renderer obj;
	
	public Transform thisTransform;
	
	public Collider2D[] hits;
	
	public PlayerController linktoPlayerController;
	public Roccosigfried linktoRocco;
	
	public AudioSource audioBlast;
	public AudioSource audioLoop;
	
	public virtual void  Start (){
		// The buffer holds 25 colliders, so Blast sees at most 25 hits per call.
		hits = new Collider2D[25];
		linktoPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
	}

	public virtual void  Loop (){
		audioLoop.Play();
	}

	public virtual void  Explosion (){
		audioBlast.Play();
		particleExplosion.Play();
		Blast();
		StartCoroutine(ChangeRipple());
	}

	public virtual IEnumerator  ChangeRipple (){
		var rate = 1/rippleTime;
		var i = 0.0f;
	    while (i < 1.0){
			i += Time.deltaTime * rate;
			obj.material.SetFloat("_RefractionIntensity",Mathf.Lerp(startValue, 0, i));
			if (i < 1.0)
				yield return null;
		}
	}

	public virtual void  Blast (){
		int number = Physics2D.OverlapCircleNonAlloc((Vector2) thisTransform.position, explosionRange, hits, layerExplosion);

		// Each hit gets one kind of damage, checked in order: an EnemyScript gets DoDamage, a
		// CrumbleRock gets a Destroy message, the player takes 0.5 damage with fling force 1500,
		// and anything else gets a DoDamage message with 2.
		for (int i = 0; i < number; i++){
			if (hits[i].GetComponent(typeof(Collider2D)).GetComponent(typeof(EnemyScript)))
				((EnemyScript)hits[i].GetComponent(typeof(Collider2D)).GetComponent(typeof(EnemyScript))).DoDamage(2, thisTransform.position, true, 0.5f, true, 1000, 2);
			else if (hits[i].CompareTag("CrumbleRock"))
				hits[i].gameObject.SendMessage("Destroy", SendMessageOptions.DontRequireReceiver);
			else if (hits[i].CompareTag("Player"))
				linktoPlayerController.DoDamage(0.5f, thisTransform.position, true, 1, true, 1500);
			else
				hits[i].GetComponent(typeof(Collider2D)).gameObject.SendMessage("DoDamage", 2, SendMessageOptions.DontRequireReceiver);
				
			// Every hit, whatever its type, also sends ExplosionHit up its parent chain.
			hits[i].GetComponent(typeof(Collider2D)).gameObject.SendMessageUpwards("ExplosionHit", 1, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void  Main (){
	}
}
