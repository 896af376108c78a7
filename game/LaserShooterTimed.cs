/*
 * Laser that alternates firing and pausing through Invoke. OnEnable fires at once when alwaysShot
 * is set, or else schedules Shoot after delay. Unless alwaysShot is set, Shoot schedules StopShoot
 * after timeShoot, and StopShoot schedules a charge effect 0.8 s before the next Shoot at
 * timePause. While isShooting, Update casts a 2D ray, damages the player or sends Destroy to a
 * PlayerBomb, and draws the beam; otherwise the line collapses. A Lightning component is toggled
 * in step with firing.
 */
using UnityEngine;

[System.Serializable]
public class LaserShooterTimed : MonoBehaviour {

	
	public RaycastHit hit;
	public LineRenderer line;
	public ParticleSystem laserparticle;
	public ParticleSystem chargeParticle;
	public LayerMask layerToTest;
	public Vector3 fwd;
	public Vector3 updirection;
	public float dimension;
	public float dist;
	public string targetTag;
	public Transform targetTrans;
	public PlayerController linktoPlayerController;
	public float playerDamage;
	public bool playerStun;
	public float playerStunTime;
	public bool playerFling;
	public float playerFlingForce;
	
	
	public bool alwaysShot;
	public bool isShooting;
	public float delay;
	public float timeShoot;
	public float timePause;
	public AudioSource chargeSound;
	public Lightning linkToLightning;
	private Transform thisTransform;
	

	public RaycastHit2D[] hits;

	public void Start () {
	linkToLightning.SetActive(isShooting);
	linkToLightning.enabled = isShooting;
	// Only slot 0, the nearest hit, is read.
	hits = new RaycastHit2D[2];
	
		thisTransform = GetComponent<Transform>();
		line.SetVertexCount(2);
		line.SetWidth(dimension/2, dimension/2);
		
		GameObject target = GameObject.Find(targetTag);
		if(target)
			targetTrans =target.transform;
			
		linktoPlayerController = targetTrans.GetComponent("PlayerController") as PlayerController;
	}
	
	public void Update () {
		if(isShooting){
			fwd = thisTransform.TransformDirection(Vector3.up);
			// Slot 0 is cleared first because a cast that hits nothing leaves the array unchanged,
			// and a hit from an earlier frame would keep counting.
			hits[0] = new RaycastHit2D(); Physics2D.RaycastNonAlloc(thisTransform.position, fwd, hits, dist, layerToTest);
			if (hits[0]) {
				if (hits[0].collider.CompareTag("Player")){
					linktoPlayerController.DoDamage(playerDamage, hits[0].point, playerStun, playerStunTime, playerFling, playerFlingForce);
				}
				else if(hits[0].collider.CompareTag("PlayerBomb")){
					// DontRequireReceiver avoids an error if the bomb has no Destroy method.
					hits[0].collider.gameObject.SendMessage("Destroy", SendMessageOptions.DontRequireReceiver);
				}
		
				line.SetPosition(0, new Vector3(thisTransform.position.x, thisTransform.position.y, -9f));
				line.SetPosition(1, new Vector3(hits[0].point.x, hits[0].point.y, -9f));
				laserparticle.transform.position = new Vector3(hits[0].point.x,   hits[0].point.y, -10f);
			}
			else{
				updirection = thisTransform.TransformPoint(0, dist, 0);
				
				line.SetPosition(0, new Vector3(thisTransform.position.x, thisTransform.position.y, -9));
				line.SetPosition(1, new Vector3(updirection.x, updirection.y, -9));
				laserparticle.transform.position = new Vector3(updirection.x,   updirection.y, -10);
			}
		}
		else{
			updirection = thisTransform.TransformPoint(0, 0.5f, 0);
			
				// Both points at the origin make the line zero length, hiding the beam while
				// paused.
				line.SetPosition(0, new Vector3(0, 0, 0));
				line.SetPosition(1, new Vector3(0, 0, 0));
				laserparticle.transform.position = new Vector3(updirection.x,   updirection.y, -10);
			
		}
	}

	public void Shoot (){
	linkToLightning.SetActive(true);
	linkToLightning.enabled = true;
		isShooting = true;
		laserparticle.Play();
		GetComponent<AudioSource>().Play();
		if(alwaysShot == false)
			Invoke("StopShoot", timeShoot);
	}
	public void StopShoot (){
	isShooting = false;
	laserparticle.Stop();
	GetComponent<AudioSource>().Stop();
	linkToLightning.SetActive(false);
	linkToLightning.enabled = false;
	// E.g. timePause 3 starts the charge effect at 2.2 s and fires again at 3 s.
	Invoke("ChargeShoot", timePause-0.8f);
		Invoke("Shoot", timePause);
	}
	
	public void ChargeShoot (){
		if(chargeParticle)
			chargeParticle.Play();
		if(chargeSound)
			chargeSound.Play();	
	}
	
	public void OnEnable () {
		if(alwaysShot == true){
			Shoot();
		}
		
		else{
		Invoke("Shoot", delay);
		}
	}

	public void OnDisable (){
		if(alwaysShot == true)
			StopShoot();
			
			
		// Clears every pending step of the cycle, so it starts over from OnEnable when re-enabled.
		CancelInvoke();
	}
}
