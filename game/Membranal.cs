/*
 * Tracks which side of a membrane the player is on and reacts when a 2D collider crosses it. Each
 * frame Update turns the area effector's force toward the player's side. The trigger callbacks
 * play sounds, spawn pooled splash particles aimed from the membrane centre toward the crossing
 * body, and play wall animations for that side. The isIn flag is set on enter and cleared on exit,
 * and it gates the repeated splash in OnTriggerStay2D.
 */
using UnityEngine;

[System.Serializable]
public class Membranal : MonoBehaviour 
{
	public Transform player;
	public float angle;
	public AreaEffector2D eff;
	public Transform thisTransform;
	public PlayerController linkToPlayerController;
	public Vector3 localPos;
	public Vector3 vec;
	public Animation wallAnim;
	public Transform target;
	public Vector3 collDir;
	public float collAngle;
	public ParticleSystem membranalSplash;
	public AudioSource membranalAudioStop;
	public AudioSource membranalAudioPass;
	public bool isIn;
	
	public virtual void  Start (){
		// Every callback reads these two cached references to the object named "Player".
		player = (Transform) GameObject.Find("Player").GetComponent(typeof(Transform));
		linkToPlayerController = (PlayerController) GameObject.Find("Player").GetComponent("PlayerController");
	}
	
	public virtual void  OnTriggerEnter2D ( Collider2D  coll  ){
		localPos = thisTransform.InverseTransformPoint(player.position);
		target.position = localPos;
		isIn = true;
		membranalAudioStop.Play();
		if(linkToPlayerController.turboActive)
		{
		membranalAudioPass.Play();
		
		collDir = coll.attachedRigidbody.position - (Vector2)thisTransform.position;
		target.LookAt(collDir, Vector3.up);
		PoolManager.Pools["MembranalPool"].Spawn(membranalSplash, (Vector3)coll.attachedRigidbody.position, target.rotation);

		// A positive local y picks "Up"; zero or below picks "Below". Loop is then rewound and
		// queued to cross-fade in over 0.5 s once that clip ends.
		if(localPos.y>0)
		wallAnim.Play("Up");
		else wallAnim.Play("Below");
		wallAnim["Loop"].time = 0;
		wallAnim.CrossFadeQueued("Loop", 0.5f);
		}
	}
	
	public virtual void  OnTriggerStay2D ( Collider2D  coll  ){
		localPos = thisTransform.InverseTransformPoint(player.position);
		target.position = localPos;
		
		// Repeats the turbo splash while inside, but only after the Up or Below clip has finished,
		// so a new burst starts at most once per animation cycle.
		if(linkToPlayerController.turboActive && !wallAnim.IsPlaying("Up") && !wallAnim.IsPlaying("Below") && isIn)
		{
		
		collDir = coll.attachedRigidbody.position - (Vector2)thisTransform.position;
		target.LookAt(collDir, Vector3.up);
		PoolManager.Pools["MembranalPool"].Spawn(membranalSplash, (Vector3)coll.attachedRigidbody.position, target.rotation);
		
		if(localPos.y>0)
		wallAnim.Play("Up");
		else wallAnim.Play("Below");
		wallAnim["Loop"].time = 0;
		wallAnim.CrossFadeQueued("Loop", 0.5f);
		}
	}
	
	public virtual void  OnTriggerExit2D ( Collider2D  coll  ){
		membranalAudioStop.Play();
		isIn = false;
		localPos = thisTransform.InverseTransformPoint(player.position);
		target.position = localPos;
		
		collDir = coll.attachedRigidbody.position - (Vector2)thisTransform.position;
		target.LookAt(collDir, Vector3.up);
		PoolManager.Pools["MembranalPool"].Spawn(membranalSplash, (Vector3)coll.attachedRigidbody.position, target.rotation);
	}

	public virtual void  Update (){
		localPos = thisTransform.InverseTransformPoint(player.position);

		// The effector force angle is 90 degrees while the player's local y is above zero,
		// otherwise -90.
		if(localPos.y>0)
		angle = 90;
		else angle = -90;

		eff.forceAngle = angle;
	}
	
	public virtual void  Main (){}
}
