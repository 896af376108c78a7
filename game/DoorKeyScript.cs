/**Door opening and interaction that interacts with the GameManager (is persistant) to cehck for keys and such.
 * Can open up, right, left, down with speed.
 * */
using UnityEngine ;
public class DoorKeyScript : MonoBehaviour {
	public int numberOfKeys;
	public Transform trans;
	public float vel;
	public Vector3 start;
	public Vector3 end;
	public float enddistance;
	public bool opening;
	public bool openUp;
	public bool openDown;
	public bool openLeft;
	public bool openRight;
	public AudioClip clip;

	/**
	 * Init
	 */
	public virtual void Start () {
		// Needs an object named "Player", or Start throws.
		GameObject player = GameObject.Find("Player");
		Component gameManager = player.transform.GetComponent("GameManager");
		trans=(Transform)GetComponent(typeof(Transform));
		start=trans.position ;
		// With several open flags set, the last one checked wins: right over left over down over
		// up.
		if(openUp)
		end=trans.TransformPoint(0,enddistance,0);
		if(openDown)
		end=trans.TransformPoint(0,-enddistance,0);
		if(openLeft)
		end=trans.TransformPoint(-enddistance,0,0);
		if(openRight)
		end=trans.TransformPoint(enddistance,0,0);
	}
	
	/**
	 * Hit the door and if the player has enough keys then open the door.
	 * */
	public virtual void OnCollisionEnter ( Collision collision ){
		// Opens only on contact with the player holding at least numberOfKeys keys.
		if(collision.gameObject.tag=="Player" && GameClass.doorKeys>=numberOfKeys){
			AudioSource.PlayClipAtPoint(clip,trans.position);
			opening=true;
		}
	}
	
	/**
	 * If opening then lerp to the end position, o.w. lerp to the start position stored
	 * */
	public virtual void Update () {
		if(opening){
		// Covers a fixed share of the remaining gap each frame: vel 2 at 60 fps moves about 3.3%
		// per frame, nearing end without reaching it exactly.
		trans.position=Vector3.Lerp(trans.position,end,Time.deltaTime*vel);
		}
		// While not opening, the door drifts back to start every frame.
		if(opening==false){
		trans.position=Vector3.Lerp(trans.position,start,Time.deltaTime*vel);
		}
	}

	/*
	 * Inverts the opening boolean (when using the switch boolean (inverts))
	 * */
	public virtual void ChangeDirection (){
		if(opening){
		opening=false;
		
		} else opening=true;
	}
	/*
	 * Opens the door
	 * */
	public virtual void OpenDoor(){
		opening = true;
	}
	
	/**
	 * CLoses the door
	 * */
	public virtual void CloseDoor(){
		opening = false;
	}
}
