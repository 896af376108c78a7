/*
 * Drives a flying enemy through its linked EnemyScript. It wakes when the player comes within 30
 * units or when it is hit, then keeps choosing random attacks on a timer. Sequence waits, rolls an
 * attack and schedules itself again through WaitTime, so one timed loop runs until Hit clears it
 * with StopAllCoroutines and starts it again. The enemy moves by placing the target transform on
 * random way points, while Update turns the enemy toward the player and bobs the target. Attacks
 * spawn pooled tempests, projectiles and spikes from the pool named by pool.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class IceMothMoveMini : MonoBehaviour{
	public string pool;
	
	private float zLimit;
	public float vel;
	private float rot;
	private int live;
	
	public float flyTime;
	public float shotTime;
	
	public Vector3 forceDirection;
	public Vector3 forceDirectionNormalized;
	public float constantSpeed;
	
	public Animation batAnimation;

	public float varx;
	public float vary;
	
	public float sidestepDistance;
	
	public LayerMask layerToTest;
	
	public Collider coll;
	
	public ParticleSystem[] bornParticle;
	public ParticleSystem[] moveParticle;
	public ParticleSystem[] stayParticle;

	public Transform iceProjectile;
	public Transform iceSpike;
	public Transform iceTempest;
	public Transform spitSound;

	public EnemyScript linktoEnemyScript;

	public Transform[] wayPoints;
	public Transform target;
	
	public int sequenceNumber;
	
	public float waitTime;
	
	public Transform[] spawnArray;
	
	void Start () {
		// Polls distance every second, starting on the first frame.
		InvokeRepeating("CheckIfNear", 0, 1);
	}
	
	void OnSpawned(){
		// Adds a second, 3 second poll only when the enemy script has a target spawn point.
		if(linktoEnemyScript.targetSpawnPoint) InvokeRepeating("CheckIfNear", 0, 3);
		int i = 0;
		
		for(i = 0; i < bornParticle.Length; i++){
			bornParticle[i].Play();
		}
		
		for(i = 0; i < moveParticle.Length; i++) {
			// Move particles are cleared and stay silent until EnableCollision turns emission back
			// on.
			moveParticle[i].Clear(true);
			moveParticle[i].enableEmission = false;
		}
	}
	
	void Activate() {
		linktoEnemyScript.isactive = true;
		// The first random attack comes after 5 s, while spikes at 0.5 s and a fly move at 3.5 s
		// open the fight.
		StartCoroutine(Sequence(5));
		Invoke("IceSpikes", 0.5f);
		Invoke("Fly", 3.5f);
	}
	
	void Hit() {
		// Activate sets isactive, so the first hit also passes the next check and restarts the
		// attack loop after 4 s. StopAllCoroutines also cancels any running FlyFast or IceTempest.
		if(!linktoEnemyScript.isactive) Activate();
		if(linktoEnemyScript.isactive && !linktoEnemyScript.noDamage){
			StopAllCoroutines();
			StartCoroutine(Sequence(4));
			StartCoroutine(linktoEnemyScript.makeInvulnerable(1));
		}
	}
	
	void EnableCollision(){
		int i = 0;
		for(i = 0; i < moveParticle.Length; i++) {
			moveParticle[i].Play(true);
			moveParticle[i].enableEmission = true;
		}
		coll.enabled = true;
	}
	
	void Stunned(){}
	
	void DeStunned(){}
	
	void CheckIfNear () {
		float distance = linktoEnemyScript.CheckDistance();
		// The isactive check keeps Activate from running twice.
		if (distance < 30 && !linktoEnemyScript.isactive )Activate(); 	
	}
	
	void Update () {	
		if(linktoEnemyScript.isactive){
			// The look point takes the player's x and a height of enemy y minus player y clamped
			// to -10..10, with z fixed at -4. For example, enemy y 20 and player y 5 give 15,
			// which clamps to 10.
			linktoEnemyScript.thisTransform.LookAt(new Vector3(linktoEnemyScript.targetTrans.position.x, Mathf.Clamp(linktoEnemyScript.thisTransform.position.y - linktoEnemyScript.targetTrans.position.y, -10, 10), -4));

			// Yaw sways between -20 and +20 degrees, and a full swing takes 4 s.
			linktoEnemyScript.thisTransform.eulerAngles = new Vector3(linktoEnemyScript.thisTransform.eulerAngles.x, linktoEnemyScript.thisTransform.eulerAngles.y + Mathf.PingPong(Time.time * 10, 40) - 20, linktoEnemyScript.thisTransform.eulerAngles.z);
			
			
			Vector3 targetPos = target.position;
			// Each frame adds an offset between -0.3 and 0.3 to the target's current height.
			targetPos.y = target.position.y + Mathf.PingPong(Time.time, 0.6f) - 0.3f;
			target.position = targetPos;
		}
		
		float distance = linktoEnemyScript.CheckDistance();
	
		// Runs every frame, whether or not the enemy is active.
		if(distance < 4)linktoEnemyScript.linktoPlayerController.Block(3);		
	}
	
	IEnumerator Sequence(float timer) {
		yield return new WaitForSeconds(timer);
		LanleLia.Utility.OnScreenLog.Add("Sequence started");
		int rndAttack = 0;
		// Range yields 0..6. That gives 2 in 7 fly with a 5.5 s wait, 1 in 7 spikes with 5 s, and
		// 4 in 7 spikes with 4.5 s.
		rndAttack = Random.Range(0, 7);	
		if(rndAttack == 0 || rndAttack == 1){
			Fly();
			waitTime = 5.5f;
		}
		else if(rndAttack == 2){
			IceSpikes();
			waitTime = 5;
		}	
		else if(rndAttack == 3 || rndAttack == 4 || rndAttack == 5 || rndAttack == 6){
			IceSpikes();
			waitTime = 4.5f;
		}
		// Starts the next Sequence with this delay, and the current coroutine then ends.
		WaitTime(waitTime);
	}
	
	void WaitTime(float timer) {
		StartCoroutine(Sequence(timer));
	}
	
	IEnumerator Attack() {
		LanleLia.Utility.OnScreenLog.Add("Sequence started");
		int rnd = 0;
		float att = 0;
		// Acts only when sequenceNumber is 0. Combined patterns wait inside this coroutine between
		// their steps.
		if(sequenceNumber == 0){
			rnd = Random.Range(0, 6);
			LanleLia.Utility.OnScreenLog.Add(rnd.ToString());
			if(rnd == 0){
				Fly();
				att = 5;
				
			}	
			else if(rnd == 1){
				StartCoroutine(FlyFast());
				att = 6;
			}
			else if(rnd == 2){
				StartCoroutine(IceTempest());
				att = 7;
			}
			else if(rnd == 3){
				StartCoroutine(IceTempest());
				yield return new WaitForSeconds(1);
				Fly();
				att = 7;
			}
			else if(rnd == 4){
				IceSpikes();
				att = 5;
			}
			else if(rnd == 5){
				IceSpikes();
				yield return new WaitForSeconds(1.5f);
				IceSpikes();
				att = 6;
			}
		}
	}
	
	void Fly() {
		// wayPoints must not be empty.
		int rnd = Random.Range(0, wayPoints.Length);
		target.position = wayPoints[rnd].position;
	}
	
	IEnumerator FlyFast() {
		int rnd = Random.Range(0, wayPoints.Length);
		target.position = wayPoints[rnd].position;
		
		// Visits three random way points 2 s apart.
		yield return new WaitForSeconds(2);
		
		rnd = Random.Range(0, wayPoints.Length);
		target.position = wayPoints[rnd].position;
		
		yield return new WaitForSeconds(2);
		
		rnd = Random.Range(0, wayPoints.Length);
		target.position = wayPoints[rnd].position;
	}
	
	void MoveTarget() {
		// Moves the target 3 units up or down with equal odds.
		int rndMove = Random.Range(0, 2);	
		Vector3 targetPos;
		if(rndMove == 0){
			targetPos = target.position;
			targetPos.y = target.position.y + 3;
			target.position = targetPos;
		}
		if(rndMove == 1){
			targetPos = target.position;
			targetPos.y = target.position.y - 3;
			target.position = targetPos;
		}
	}
	
	void Shot() {
		// Gives 1 in 5 no shot, 2 in 5 tempest, 2 in 5 spikes.
		int rnd = Random.Range(0, 5);
		
		if(rnd == 0) return;
		if(rnd == 1 || rnd == 2)StartCoroutine(IceTempest());
		if(rnd == 3 || rnd == 4)IceSpikes();
	}
	
	IEnumerator IceTempest() {
		Vector3 dir = linktoEnemyScript.CheckDirection();
		// The inclusive bound gives nine tempests 0.6 s apart, each re-aimed at the player and
		// spawned 1 up and 3 ahead in local space.
		for(int i = 0; i <= 8; i++){
			dir = linktoEnemyScript.CheckDirection();
			PoolManager.Pools[pool].Spawn(iceTempest, linktoEnemyScript.thisTransform.TransformPoint(0, 1, 3), Quaternion.LookRotation(dir));
			yield return new WaitForSeconds(0.6f);
		}
	}
	
	void IceShot() {
		bool hit = false;
		RaycastHit hitInfo;
		Vector3 dir = linktoEnemyScript.CheckDirection();
	     	
		// Fires only if a 100 unit ray on layerToTest first meets an object tagged Player.
		if(Physics.Raycast(linktoEnemyScript.thisTransform.position, dir, out hitInfo, 100, layerToTest)) {
			if (hitInfo.collider.gameObject.tag == "Player") hit = true;
		}
		
		if(hit){
			var decalPos = linktoEnemyScript.thisTransform.TransformPoint(0, 1, 3);
			var decalRotation = Quaternion.LookRotation(dir);
			PoolManager.Pools[pool].Spawn(iceProjectile, decalPos, decalRotation);
			
			if(spitSound)PoolManager.Pools["EnemySound"].Spawn(spitSound, decalPos, decalRotation);
		}
	}
	
	void IceSpikes() {
		for(var i = 0; i < spawnArray.Length; i++){
			// A slot is refilled only when it is empty or its spike is inactive. Slot i spawns at
			// local (0, -4-i, i), so slot 2 spawns at (0, -6, 2).
			if(!spawnArray[i] || !spawnArray[i].gameObject.activeInHierarchy){
				spawnArray[i] = PoolManager.Pools[pool].Spawn(iceSpike, linktoEnemyScript.thisTransform.TransformPoint(0, -4-i, 0+i), Quaternion.identity);
			}
		} 	
	}
}
