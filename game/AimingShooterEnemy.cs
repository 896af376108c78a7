/*
 * An enemy that, while seen by a camera, turns smoothly toward the object named "Player" and fires
 * pooled missiles at it. OnBecameVisible and OnBecameInvisible set mustShoot, and FixedUpdate aims
 * and fires only while it is true. A shot fires only when a 20-unit forward raycast hits something
 * tagged "Player" and the fireRate cooldown has passed. Particle hits move the shared "Explosion"
 * object here and emit from it. Each collision costs 2 life and flashes the renderer red.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AimingShooterEnemy : MonoBehaviour {
	public GameObject boom;
	private float zLimit;

	private float vel;
	private float rot;

	private int live;

	public GameObject giocatore;
	public Transform posizionegiocatore;

	private float angolo;

	public int life;

	public float startfire;
	public float firerate;

	public Transform enemymissileprefab;

	public Quaternion targetRot;
	public float rotSpeed;

	public bool mustShoot;

	public float fireRate;
	public float nextFire;
	private Transform trans;

	// Use this for initialization
	public void Awake () {
		trans = transform;
		boom = GameObject.Find("Explosion");
		giocatore = GameObject.Find("Player");
		// If no object named "Player" exists when Awake runs, giocatore is null and this line
		// throws.
		posizionegiocatore = giocatore.transform;
		vel = 8;
		rot = Random.Range(10, 100);
		// Each collision removes 2, so the fifth collision (10→8→6→4→2→0) destroys the enemy.
		life = 10;
		mustShoot = false;
		nextFire = 0;
	}

	public void OnEnable()
	{
		// Snaps to face the player on enable, and SmoothRotation then turns on from this heading.
		trans.LookAt(posizionegiocatore);
	}

	public void FixedUpdate () {
		{
			if(mustShoot == true)
			{
				SmoothRotation(posizionegiocatore.position,rotSpeed);
				
				RaycastHit  hit = new RaycastHit ();

				var direzioneForward = trans.TransformDirection (Vector3.forward);
				// Any collider between the enemy and the player is hit first, so it blocks the
				// shot.
				if (Physics.Raycast (trans.position, direzioneForward, out hit, 20)) {
					
					if (hit.collider.gameObject.tag == "Player") {
						
						// nextFire starts at 0, so the first valid sighting fires at once; with
						// fireRate 0.5, a shot at 3.2s blocks further shots until Time.time passes
						// 3.7.
						if(Time.time > nextFire)
						{
							nextFire = Time.time + fireRate;
							// A zero-delay Invoke queues Shot rather than calling it, so
							// CancelInvoke in OnParticleCollision can drop a queued shot.
							Invoke("Shot",0);
						}
					}
				}

			}
		}
		

         }

	public void OnParticleCollision()
	{
		CancelInvoke();
		// One explosion object is shared by every enemy, so it is moved here before it emits.
		boom.transform.position = trans.position;
		(boom.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).Emit ();
	}
	public void OnCollisionEnter(Collision collision) {
		life -= 2;
		StartCoroutine(ChangeColor());
		if (life <= 0)
			Destroy(gameObject);
		
	}
	
	public IEnumerator ChangeColor() {
		(GetComponent(typeof(Renderer)) as Renderer).material.color = Color.red;
		// After 0.1s the colour is set to white, not to whatever it was before.
		yield return new WaitForSeconds(.1f);
		(GetComponent(typeof(Renderer)) as Renderer).material.color = Color.white;
	}

	public void OnTriggerEnter()
	{
	}

	public void OnBecameVisible()
	{
		mustShoot = true;
	}
	
	public void OnBecameInvisible()
	{
		mustShoot = false;
	}
	
	public void Killme()
	{
	}
	public void Shot()
	{
		// TransformPoint of the origin is the enemy's own world position, so missiles leave from
		// its centre with its current rotation.
		var newPosition = trans.TransformPoint(0.0f,0,0);
		var newRotation = trans.rotation;
		PoolManager.Pools["EnemyMissile"].Spawn(enemymissileprefab, newPosition, newRotation);
	}


	public void SmoothRotation (Vector3 targetPos, float rotSpeed)
	{
		
		// World +Z is passed as the up hint instead of the default +Y.
		targetRot = Quaternion.LookRotation(targetPos - trans.position, new Vector3(0.0f,0.0f,1.0f));
		// Slerp clamps t to [0,1], so each step covers part of the remaining angle; with rotSpeed
		// 5 and a 0.02s step, that is 10% of the gap.
		trans.rotation = Quaternion.Slerp (trans.rotation, targetRot, Time.deltaTime * rotSpeed);
	}
}
