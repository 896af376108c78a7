/*
 * Fixed-direction laser. Each frame it raycasts up to dist along its local up axis and damages the
 * player when the first hit is Player-tagged. It draws a two-point line and places an end particle
 * at the hit point or at full range. It never rotates itself, so the beam follows however this
 * transform is moved or turned. The player controller is found once in Awake, on the object named
 * targetTag.
 */
using UnityEngine;

[System.Serializable]
public class LaserShooterLinFollowSpline : MonoBehaviour {

	public RaycastHit hit;
	public LineRenderer line;
	public ParticleSystem laserparticle;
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
	
	private Transform thisTransform;
	
	public void Awake () {
		thisTransform = GetComponent<Transform>();
		line.SetVertexCount(2);
		line.SetWidth(dimension/2, dimension/2);
		
		GameObject target = GameObject.Find(targetTag);
		if(target)
			targetTrans =target.transform;
			
		linktoPlayerController = targetTrans.GetComponent("PlayerController") as PlayerController;
		
	}
	
	public void Update () {
		fwd = thisTransform.TransformDirection(Vector3.up);

		if (Physics.Raycast (thisTransform.position, fwd, out hit, dist, layerToTest)) {
			if (hit.collider.gameObject.tag == "Player"){
				linktoPlayerController.DoDamage(playerDamage, hit.point, playerStun, playerStunTime, playerFling, playerFlingForce);
			}
			line.SetPosition(0, new Vector3(thisTransform.position.x, thisTransform.position.y, -9f));
			line.SetPosition(1, new Vector3(hit.point.x, hit.point.y, -9f));
			laserparticle.transform.position = new Vector3(hit.point.x,   hit.point.y,-10);

		}
		else{
			// With no hit, the endpoint is dist units along local up, converted to world space.
			updirection = thisTransform.TransformPoint(0, dist, 0);
			
			line.SetPosition(0, new Vector3(thisTransform.position.x, thisTransform.position.y, -9));
			line.SetPosition(1, new Vector3(updirection.x, updirection.y, -9));
			laserparticle.transform.position = new Vector3(updirection.x,   updirection.y,-10);
		}
	}
}
