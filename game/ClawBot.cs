/*
 * Steers a claw enemy through the shared EnemyScript. Each frame it measures the distance to its
 * target and plays Open, Close and Attack as it crosses 15, 25 and 5 units. It pushes forward
 * while near and turns toward either the tracked target or a spawn-area point.
 */
using UnityEngine;

public class ClawBot : MonoBehaviour
{
	
	public float rotSpeed;
	public bool near;
	public bool closed;

	// Private Link
	public EnemyScript linktoEnemyScript;
	public Animation clawAnim;
	public Vector3 relativeForce;
	Quaternion targetRot;

	// Use this for initialization
	public virtual void Start ()
	{
		// Depth is fixed at z 2 on start.
		Vector3 pos = linktoEnemyScript.thisTransform.position;
		pos.z = 2;
		linktoEnemyScript.thisTransform.position = pos;
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		// The gap between 15 and 25 stops the claw from flipping open and closed at one distance.
		// near latches until the target passes 25.
		if (linktoEnemyScript.CheckDistance() < 15 && !near) {
			clawAnim.CrossFade ("Open", 0.2f);
			near = true;
			clawAnim.CrossFadeQueued ("Idle", 0.2f);
		}

		// closed is cleared only here, so Attack can replay only after the target has gone beyond
		// 25.
		if (linktoEnemyScript.CheckDistance() > 25 && near) {
			clawAnim.CrossFade ("Close", 0.2f);
			near = false;
			closed = false;
		}

		if (linktoEnemyScript.CheckDistance() <= 5 && !closed) {
			closed = true;
			clawAnim.CrossFade("Attack", 0.2f);
		}

		if (near) {
			// The local forward axis becomes the push direction, scaled by 10 on x and y.
			relativeForce = linktoEnemyScript.thisTransform.TransformDirection(Vector3.forward);
			linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x * 10, relativeForce.y * 10));
		}

		//--Aggiorno Rotazione Nemico--
		if (!linktoEnemyScript.targetSpawnPoint) {
			targetRot = Quaternion.LookRotation (new Vector3 (linktoEnemyScript.targetTrans.position.x, 
			                                                  linktoEnemyScript.targetTrans.position.y, 0) -
			                                     linktoEnemyScript.thisTransform.position);
			// Slerp by deltaTime*rotSpeed eases toward the goal instead of snapping. With rotSpeed
			// 5 at 60 fps it closes about 8% of the remaining angle per frame.
			linktoEnemyScript.thisTransform.rotation = Quaternion.Slerp (linktoEnemyScript.thisTransform.rotation, targetRot, Time.deltaTime * rotSpeed);
		} else {
			targetRot = Quaternion.LookRotation (new Vector3 (linktoEnemyScript.targetPoint.x,
			                                                  linktoEnemyScript.targetPoint.y, 0) -
			                                     linktoEnemyScript.thisTransform.position);
			linktoEnemyScript.thisTransform.rotation = Quaternion.Slerp (linktoEnemyScript.thisTransform.rotation, targetRot, Time.deltaTime * rotSpeed);
		}
	}

	public virtual void Main ()
	{
	}
}
