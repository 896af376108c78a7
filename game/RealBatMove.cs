/*
 * Drives a bat enemy through its linked EnemyScript. Activate restarts its animation and forward
 * ConstantForce, and while the bat sleeps it polls for the target every second and now and then
 * plays an idle clip. CheckIfNear wakes the bat once the target is within 25 units and not below
 * it. While active and awake, Update keeps it facing the target. Deactivate, also used for stuns,
 * zeroes the force and sleeps the body.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class RealBatMove : MonoBehaviour
{
	float zLimit = 0;
	public float vel;
	float rot;
	int live = 0;
	public float flyTime;
	public Vector3 forceDirection;
	public Vector3 forceDirectionNormalized;
	public float constantSpeed;
	public Animation batAnimation;
	public float varx;
	public float vary;
	public float sidestepDistance;
	public bool batSleeping = false;
	public EnemyScript linktoEnemyScript;

	public virtual void Awake () 
	{
	}
	
	public virtual void  Activate (){
		batAnimation.Play ();
		// Clears earlier repeating calls so that activating twice does not stack CheckIfNear or
		// AnimateSleep.
		CancelInvoke();

		((ConstantForce)GetComponent(typeof(ConstantForce))).relativeForce = Vector3.forward * constantSpeed;

		if(batSleeping == true)
			{
				InvokeRepeating("CheckIfNear", 0, 1);
				InvokeRepeating("AnimateSleep", Random.Range (0, 1.0f), Random.Range(1.5f, 3));
			}
	}

	public virtual  void  AnimateSleep (){

		// Integer Random.Range excludes its maximum, so this yields 0 or 1 and the clip plays on
		// about half of the calls.
		if (Random.Range(0,2) == 1)
			batAnimation.Play ("BatStay");
	}

	public virtual  void  Deactivate (){
		((ConstantForce)GetComponent(typeof(ConstantForce))).relativeForce = Vector3.zero;
		((Rigidbody)GetComponent(typeof(Rigidbody))).Sleep ();
		CancelInvoke();
	}
	
	public virtual  void  Stunned (){
		Deactivate ();
	}
	
	public virtual  void  DeStunned (){
		Activate ();
	}
	
	public virtual  void  OnWaterEnter (){

		linktoEnemyScript.thisRigidbody.velocity = new Vector3 (0, 0, 0);
		linktoEnemyScript.targetSpawnPoint = true;

		InvokeRepeating("CheckIfNear", 3, 3);

	}

	public virtual  void  CheckIfNear (){
		float DistPre = linktoEnemyScript.CheckDistance();
		if(DistPre < 25)
			{
				if(linktoEnemyScript.targetTrans.position.y < linktoEnemyScript.thisTransform.position.y)
					{
					}
				else
					{
						batAnimation.CrossFade ("BatWake");
						batAnimation.CrossFadeQueued ("BatFly", 0.3f, QueueMode.CompleteOthers);
						batSleeping = false;
					}
				
				// This cancels every repeating call on this component, AnimateSleep included, so
				// polling ends after the first check that finds the target close.
				CancelInvoke();
			}
	}
	

	// Update is called once per frame
	public virtual void  Update ()
	{
		if(linktoEnemyScript.isactive&&!batSleeping)
			{
				linktoEnemyScript.thisTransform.LookAt ( new Vector3((linktoEnemyScript.targetTrans.position.x), (linktoEnemyScript.targetTrans.position.y), -25));
			}
		
	}
}
