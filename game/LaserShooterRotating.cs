/*
 * Laser that rotates 30 degrees per second about Z. Each frame it raycasts 40 units along its
 * local up axis, drawing a line and moving a legacy particle emitter to the hit or to the 40-unit
 * endpoint. Player-tagged hits take damage through the PlayerController found on the object named
 * Player at Start.
 */
using UnityEngine;

[System.Serializable]
public class LaserShooterRotating : MonoBehaviour {
	
	
	public RaycastHit hit;
	public LineRenderer line;
	public ParticleEmitter laserparticle;
	public LayerMask layerToTest;
	public Vector3 fwd;
	public Vector3 updirection;
	public float playerDamage;
	public bool playerStun;
	public float playerStunTime;
	public bool playerFling;
	public float playerFlingForce;
	public PlayerController linktoPlayerController;
	
	private Transform thisTransform;
	
	public void Start () {
		thisTransform = GetComponent<Transform>();
		line.SetVertexCount(2);
		linktoPlayerController = GameObject.Find("Player").GetComponent("PlayerController") as PlayerController;
	}
	
	public void Update () {

		thisTransform.Rotate(Vector3.forward * 30 * Time.deltaTime);
		
		fwd = thisTransform.TransformDirection(Vector3.up);
		if (Physics.Raycast (thisTransform.position, fwd, out hit, 40, layerToTest)) {
			
			// The line sits at Z 0.2 and the particle at 0.1, a fixed depth whatever the emitter's
			// Z is.
			line.SetPosition(0, new Vector3(thisTransform.position.x, thisTransform.position.y, 0.2f));
			line.SetPosition(1, new Vector3(hit.point.x, hit.point.y, 0.2f));
			laserparticle.transform.position = new Vector3(hit.point.x,   hit.point.y,0.1f);

			// Damage repeats every frame the beam rests on the player.
			if (hit.collider.gameObject.tag == "Player"){
				linktoPlayerController.DoDamage(playerDamage, hit.point, playerStun, playerStunTime, playerFling, playerFlingForce);
			}
		}
		else{
			updirection = thisTransform.TransformPoint(0, 40, 0);
			
			line.SetPosition(0, new Vector3(thisTransform.position.x, thisTransform.position.y, 0.2f));
			line.SetPosition(1, new Vector3(updirection.x, updirection.y, 0.2f));
			laserparticle.transform.position = new Vector3(updirection.x,   updirection.y,0.1f);
			
		}
	}
}
