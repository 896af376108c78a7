/*
 * An enemy that snaps to face the object named "Player" every physics step and, while a camera
 * sees it, fires pooled homing missiles on a fixed schedule. OnBecameVisible starts a repeating
 * Shot, and OnBecameInvisible or a particle hit cancels it. A collision costs 2 of its 10 life,
 * flashes it red, and destroys it at zero or below.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HomingMissileEnemy : MonoBehaviour {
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

	private Transform trans;
	// Use this for initialization
	public void Awake () 
	{
		trans = transform;
		boom = GameObject.Find("Explosion");
		giocatore = GameObject.Find("Player");
		posizionegiocatore = giocatore.transform;
		vel = 8;
		rot = Random.Range(10, 100);
		life = 10;
	}

	public void OnEnable()
	{
		trans.LookAt(posizionegiocatore);

	}

	public void FixedUpdate () 
	{
		// Because this runs every fixed step, each Shot takes the current heading toward the
		// player.
		trans.LookAt (posizionegiocatore);
	}

	public void OnParticleCollision()
	{
		// This stops the repeating Shot, which restarts only when OnBecameVisible runs again.
		CancelInvoke();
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
		yield return new WaitForSeconds(.1f);
		(GetComponent(typeof(Renderer)) as Renderer).material.color = Color.white;
	}

	public void OnTriggerEnter()
	{
	}

	public void OnBecameVisible()
	{
		// startfire is the delay before the first shot and firerate the period; each visibility
		// event starts a new schedule.
		InvokeRepeating("Shot",startfire,firerate);

	}
	
	public void OnBecameInvisible()
	{
		CancelInvoke();
	}
	
	public void Killme()
	{
	}
	public void Shot()
	{
		// The origin transformed to world space is the enemy's own position.
		var newPosition = trans.TransformPoint(0.0f,0,0);
		var newRotation = trans.rotation;
		PoolManager.Pools["EnemyHomeMissile"].Spawn(enemymissileprefab, newPosition, newRotation);
	}
}
