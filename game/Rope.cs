/*
 * Draws a rope through a chain of rigidbody points with a LineRenderer and resets it. Awake
 * records each point's start position. Activate can play audio, turns drawing on, can enable
 * gravity, and gives this body an x velocity of startForce. Deactivate stops these and puts every
 * point back at rest. ExplosionHit pushes this body away from the player or from a bomb.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class Rope : MonoBehaviour
{

	public LineRenderer line;
	public Transform[] points;
	public Vector3[] startPoints;

	public bool useGravity;
	public bool renderRope;

	public bool hasAudio;

	public float startForce;

	// Use this for initialization
	public virtual void  Awake (){
		
		for(int i = 0 ; i < points.Length; i++)
			{
				// Awake does not allocate startPoints, so the array must already be at least as
				// long as points.
				startPoints[i] = points[i].transform.position;
			}



	}
	
	public virtual void  Activate (){

		if(hasAudio == true) {((AudioSource)GetComponent(typeof(AudioSource))).Play ();}; 

		renderRope = true;
		if(useGravity == true)	{ ((Rigidbody)transform.GetComponent(typeof(Rigidbody))).useGravity = true;	}
		if(startForce != 0)
			{
				((Rigidbody)GetComponent(typeof(Rigidbody))).velocity = new Vector3 (startForce, 0, 0);
			}

	}

	public virtual  void  Deactivate (){

		if(hasAudio == true) {((AudioSource)GetComponent(typeof(AudioSource))).Stop ();}; 


		renderRope = false;
		for(int i = 0 ; i < points.Length; i++)
			{
				((Rigidbody)transform.GetComponent(typeof(Rigidbody))).useGravity = false;
				((Rigidbody)points[i].GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;
				((Rigidbody)points[i].GetComponent(typeof(Rigidbody))).angularVelocity = Vector3.zero;
				((Rigidbody)points[i].GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;
				// Points are moved back only after their velocities have been zeroed, so they stay
				// at their start positions once put to sleep.
				points[i].position = startPoints[i];

				((Rigidbody)points[i].GetComponent(typeof(Rigidbody))).Sleep ();

			}

	}

	public virtual void  ExplosionHit ( int type  ){
		// Type 0 pushes from the player's position with force 10 and radius 7, type 1 from the
		// bomb's position with force 15 and radius 5. VelocityChange ignores mass, and any other
		// type does nothing.
		if(type == 0)
			{
				((Rigidbody)GetComponent(typeof(Rigidbody))).AddExplosionForce (10,PlayerController.playerPosStatic, 7, 0, ForceMode.VelocityChange);
			}

		if(type == 1)
			{
				LanleLia.Utility.OnScreenLog.Add("Bomb!");
				((Rigidbody)GetComponent(typeof(Rigidbody))).AddExplosionForce (15,PlayerBomb.bombPosStatic, 5, 0, ForceMode.VelocityChange);
			}

	}

	// Update is called once per frame
	public virtual void  Update (){

		if(renderRope)
			{
				for(int i = 0 ; i < points.Length; i++)
					{
						
						// Point i feeds line vertex i, so the LineRenderer needs at least
						// points.Length positions.
						line.SetPosition (i, points[i].position);
					}
			}
	}
}
