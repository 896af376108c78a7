using UnityEngine ;

/**
 * This script is used by gates that you can rotate with one of the arrows.
 * Rotates with dTime accumulation and speed. Depending on negative, the respective
 * rotation is made.
 * */
public class DoorRotate : MonoBehaviour {
	public bool rotate;
	public Transform trans;
	public float anglesToRotate;
	public bool negative;
	public float speed;
	public bool cantRotate;
	public ParticleSystem[] particles;
	public bool stopped;
	public AudioSource soundEffect;
	public GameObject glowRed;
	public GameObject glowGreen;
	public StateSaver linkToStateSaver;
	
	/**
	 * Init
	 */
	public virtual void Start () {
		if(glowRed && glowGreen){
			glowRed.SetActive(true);
			glowGreen.SetActive(false);
		}
		trans=(Transform)GetComponent(typeof(Transform));
		// The sign of speed follows negative, so Rotate turns the gate the matching way.
		if(negative) speed=speed*-1;
		if(transform.GetComponent(typeof(StateSaver))){
			linkToStateSaver=(StateSaver)transform.GetComponent(typeof(StateSaver));
			if(linkToStateSaver.state==1){
				if(negative){
					Vector3 angles=trans.eulerAngles;
					// Restored open state: negative gates rest at 360 minus the angle, so 90 gives
					// 270; others at the angle itself.
					angles.z=360-anglesToRotate;
					trans.eulerAngles=angles;
				} else {
					Vector3 angles=trans.eulerAngles;
					angles.z=anglesToRotate;
					trans.eulerAngles=angles;
				}

				if(glowRed && glowGreen){
					glowRed.SetActive(false);
					glowGreen.SetActive(true);
				}
				// A restored gate never rotates again.
				cantRotate=true;
			}
		}
	}

	/**
	 * Rotates the obnstacle with dTime, stopped when at end;
	 * */
	public virtual void Update () {
		//Determine whether positive or negative and check the respective variables/boolean states.
		if(! cantRotate){
		if(!negative && rotate)
			if(trans.eulerAngles.z<anglesToRotate) trans.Rotate(new Vector3(0,0,1)*speed*Time.deltaTime);
		
		
		if(negative && rotate)
			if(trans.eulerAngles.z>anglesToRotate){
				trans.Rotate(new Vector3(0,0,1)*speed*Time.deltaTime);
		
				// Returning skips the stop check while a negative gate is still turning.
				return;
			}
		
		// Past the target, particles and sound stop once; stopped blocks repeats, and the angle
		// checks above halt the turn.
		if(!negative  && rotate && trans.eulerAngles.z>anglesToRotate && ! stopped || negative && rotate && trans.eulerAngles.z<anglesToRotate && ! stopped){
			stopped=true;
			ParticlesOff();
			if(soundEffect)soundEffect.Stop();

			}
		}
		
	}
	
	/**
	 * Change the activated (where we are coming from) boolean to true.
	 * It updates, rotates, and stops at the angle set.
	 * */
	public virtual void ChangeDirection (){
		//Set lights to change
		if(glowRed && glowGreen){
			glowRed.SetActive(false);
			glowGreen.SetActive(true);
		}
		// Only starts the rotation; it never reverses it.
		rotate=true;
		ParticlesOn();
		if(soundEffect )soundEffect.Play();

		
	}

	/**
	 * Turn the respective shuriken effects on
	 * */
	public virtual void ParticlesOn(){
		for(int ii=0;ii<particles.Length;ii++) {
			ParticleSystem shuri =particles[ii];
			if(shuri){
				// true includes child particle systems.
				shuri.Play(true);

			}
		}
	}

	/**
	 * Turn the respective shuruiken effects off.
	 * */
	public virtual void ParticlesOff(){
		for(int ii=0;ii<particles.Length;ii++) {
			ParticleSystem shuri = particles[ii];
			if(shuri){
				shuri.Stop(true);

			}
		}
	}

	/**
	 * Open door.
	 * */
	public virtual void OpenDoor(){
		LanleLia.Utility.OnScreenLog.Add("Door Opening");
		ChangeDirection();
	}
}//End Class
