/*
 * Moves an enemy that hops when grounded, through its linked EnemyScript. Activate schedules Jump
 * at a random start of 0.5–1 s and a random interval of 2–4 s. Within 20 units, Jump leaps along
 * the direction to the player when the player is higher, or otherwise hops randomly left or right.
 * When the enemy is underwater and not grounded, Jump nudges it up and spawns a pooled effect
 * instead. The Rotate and RotateHit coroutines animate yaw and the mesh's z spin over a given
 * time.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class JumperMove : MonoBehaviour {
	public float jumpForce;
	public float jumpTime;
	public float jumpStart;
	public LayerMask layerToTest;
	
	public ParticleSystem eyeParticle;
	public ParticleSystem jumpParticle;
	
	public AudioSource jumpLowSound;
	public AudioSource jumpHighSound;
	public Transform effectColliderSmall;
	public Transform jumperMesh;
	public EnemyScript linktoEnemyScript;
	
	public void Activate() {
		eyeParticle.Play();
		
		
	CancelInvoke();
	jumperMesh.localEulerAngles = new Vector3(0, 0, 0);
		
	InvokeRepeating("Jump", Random.Range(0.5f, 1), Random.Range(2f, 4));
		
	}
	
public void Deactivate() {
		
		eyeParticle.Stop();
		eyeParticle.Clear();
		CancelInvoke();
	}
public void Killed(){
	CancelInvoke();
}
	
	public void Jump () {
	 
	 // Starts 1 unit below the centre and reaches 1.5 further, so ground counts within 1 to 2.5
	 // units below.
	 var rayToGround = Physics2D.Raycast(new Vector3(linktoEnemyScript.thisTransform.position.x,linktoEnemyScript.thisTransform.position.y-1,0),- Vector3.up,1.5f,layerToTest); 
	 if(rayToGround){ 
	 	
	 	((Animation)GetComponent(typeof(Animation))).Play("Jumper_Jump");
	 	
	 	var currentDistance = linktoEnemyScript.CheckDistance();
		
		if(currentDistance <= 20){
			
			if(linktoEnemyScript.playerTrans.position.y > linktoEnemyScript.thisTransform.position.y){
			 	var direction1 = linktoEnemyScript.CheckDirection();
			 	direction1 = direction1.normalized;
			 	// The horizontal component is halved. For example, direction (0.6, 0.8) with
			 	// jumpForce 10 gives (3, 8).
			 	linktoEnemyScript.thisRigidbody.velocity = new Vector3(direction1.x*jumpForce/2,direction1.y*jumpForce);
			 	// The target yaw tilts 50 degrees per unit of direction.x. For example, x = 0.6
			 	// gives -180 - 30 = -210.
			 	StartCoroutine(Rotate(linktoEnemyScript.thisTransform.eulerAngles.y,-180+ direction1.x*(-50),0.5f));
			 	jumpHighSound.Play();			
			 	jumpParticleEffect();
			 	
			 	
			}
			else{
				jumpLowSound.pitch = Random.Range(1.0f,1.2f);
				jumpLowSound.Play();		
				jumpParticleEffect();
				
				// The int range yields 0 or 1, so exactly one of the two hops runs.
				var side = Random.Range(0,2);
				if(side == 0){
					linktoEnemyScript.thisRigidbody.velocity = new Vector2(-5,7);
					StartCoroutine(Rotate(linktoEnemyScript.thisTransform.eulerAngles.y,230,0.5f));
				}
				if(side == 1){
					linktoEnemyScript.thisRigidbody.velocity = new Vector2(5,7);
					StartCoroutine(Rotate(linktoEnemyScript.thisTransform.eulerAngles.y,-230,0.5f));
				}
				
			}
		}
	 
	 }
	 else if(linktoEnemyScript.isUnderWater){
	 	// This branch runs only when there is no ground below.
	 	linktoEnemyScript.thisRigidbody.AddForce(new Vector2(0,0.1f));
		StartCoroutine(Rotate(linktoEnemyScript.thisTransform.eulerAngles.y, -180+ Random.Range(-50f,50f), 0.5f));
		
		PoolManager.Pools["EssentialParticlePool"].Spawn(
		effectColliderSmall,linktoEnemyScript.thisTransform.position,Quaternion.identity);
	 }
	}
	
	public void jumpParticleEffect(){
		 	if(!linktoEnemyScript.isUnderWater){
				PoolManager.Pools["Jumper"].Spawn(jumpParticle,
				linktoEnemyScript.thisTransform.TransformPoint(new Vector3(0,-0.88f,-0.1f)),
				Quaternion.identity);
			 }
		 }
	 
	 
	 /// <summary>
	 /// rate makes i reach 1 after time seconds. For example, time 0.5 gives rate 2, about 30
	 /// frames at 60 fps. The break applies the last pose without waiting another frame.
	 /// </summary>
	 public IEnumerator Rotate(float startRot, float endRot, float time)
	{
		float i = 0.0f;
	  	float rate = 1.0f / time;
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			linktoEnemyScript.thisTransform.eulerAngles = new Vector3(0, Mathfx.Berp(startRot, endRot, i) , 0);
			
			if (i >= 1.0f)
				break;
		
		yield return null;
	}
	
	}
	public void OnWaterEnter(){
			((Animation)GetComponent(typeof(Animation))).Play("JumperSwim");
			
	}
	
	public void OnWaterExit(){
			((Animation)GetComponent(typeof(Animation))).Stop();
	}

	public void Hit(){
		StartCoroutine(RotateHit(360,Random.Range(1f,2f)));
	}
	
	/// <summary>
	/// Same timing as Rotate, but spins the mesh about its local z from startRot down to 0.
	/// </summary>
	public IEnumerator RotateHit(float startRot, float time)
	{
		float i = 0.0f;
	  	float rate = 1.0f / time;
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			jumperMesh.localEulerAngles = new Vector3(0, 0.0f , Mathfx.Coserp(startRot, 0, i));
			
			if (i >= 1.0f)
				break;
		
		yield return null;
	}
	
	}

	public void Main () {}
}
