/*
 * Runs one strike marker taken from the pool: it shows the marker and plays its animation, then
 * explodes when the clip ends, and returns itself to the pool 1.2 seconds later. The damage object
 * stays active for only one frame of the explosion.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MechUridiumTarget : MonoBehaviour {
	public float screenShakeIntensity;
	public float screenShakeAttenuation;
	public ParticleSystem explosionParticle;
	public GameObject explosionDamage;
	public AudioSource explosionSound;
	public GameObject target;
	public Animation anim;
	public float animLength;
	public PlayerController linktoPlayerController;
	
	public void Awake () {
		// Clip length is read once here so each spawn waits the full animation before it explodes.
		animLength = anim.clip.length;
	}
		
	public void Start () {
		linktoPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
	}
	
	public IEnumerator OnSpawned () {
		target.SetActive(true);
		anim.Play();

		yield return new WaitForSeconds(animLength);
		
		StartCoroutine(Explosion());
	
		yield return new WaitForSeconds(1.2f);
		
		Despawn();
	}
	
	public IEnumerator Explosion () {
		linktoPlayerController.CameraShake(screenShakeIntensity, screenShakeAttenuation, true);
		explosionSound.Play();
		target.SetActive(false);
		explosionParticle.Play();
		// Enabled for a single frame, so damage can only reach what overlaps it at that moment.
		explosionDamage.SetActive(true);
		yield return null;
		explosionDamage.SetActive(false);
	}
	
	public void Despawn () {
		// Resets the damage object and particles before going back to the pool, so the next spawn
		// starts clean.
		explosionDamage.SetActive(false);
		explosionParticle.Stop();
		PoolManager.Pools["MechUridiumPool"].Despawn(transform);
	}
}
