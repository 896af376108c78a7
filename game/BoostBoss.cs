/*
 * Animates a boss turret whose two base rails follow it: one rail tracks the turret's x and the
 * other its y, and each wheel spins by how far the turret moved in that step. Explosion freezes
 * this, stores the rail and body positions through SaveClass, and after timeDestroy seconds
 * Destroy restores those positions and sends DisableBoss to the body. When the state saver already
 * records state 1, Start calls Destroy at once and reuses the positions saved by an earlier
 * explosion.
 */
using System;

[Serializable]
public class BoostBoss : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform turretBase = null;
	public UnityEngine.Transform baseVertical = null;
	public UnityEngine.Transform baseHorizontal = null;
	public UnityEngine.Transform bossBody = null;
	public UnityEngine.Transform wheelVertical = null;
	public UnityEngine.Transform wheelHorizontal = null;
	public float wheelVelocityRotation = 0f;
	public UnityEngine.Vector3 wheelVector = new UnityEngine.Vector3(0f,0f,0f);
	public float deltaX = 0f;
	public float deltaY = 0f;
	public UnityEngine.Collider2D bossColl = null;
	public float timerDestroy = 0f;
	public float timeDestroy = 0f;
	public bool inactive = false;
	public StateSaver linkToStateSaver = null;
	public virtual void Start()
	{
		// The spin axis is z, scaled by wheelVelocityRotation.
		wheelVector = new UnityEngine.Vector3(0.0f,0.0f,wheelVelocityRotation);
		inactive = false;
		timerDestroy = 0;
		if (linkToStateSaver && (linkToStateSaver.state == 1))
		{
			inactive = true;
			Destroy();
		}
	}
	
	public virtual void FixedUpdate()
	{
		if (!(inactive))
		{
			// The deltas are taken before the rails move, so they measure how far the turret moved
			// since the last step.
			deltaY = (turretBase.position.y - baseVertical.position.y);
			deltaX = (turretBase.position.x - baseHorizontal.position.x);
			UnityEngine.Vector3 horizontalPosition = baseHorizontal.position;
			horizontalPosition.x = turretBase.position.x;
			baseHorizontal.position = horizontalPosition;
			UnityEngine.Vector3 verticalPosition = baseVertical.position;
			verticalPosition.y = turretBase.position.y;
			baseVertical.position = verticalPosition;
			// E.g. wheelVelocityRotation 90, deltaTime 0.02 and deltaX 0.5 give 0.9 degrees; a
			// negative delta spins the wheel the other way.
			wheelVertical.Rotate((wheelVector * UnityEngine.Time.deltaTime) * deltaX);
			wheelHorizontal.Rotate((wheelVector * UnityEngine.Time.deltaTime) * deltaY);
		}
		else
		{
			timerDestroy += UnityEngine.Time.fixedDeltaTime;
			// Triggers once the timer reaches timeDestroy and again on each later step, since the
			// timer is not reset here.
			if (!(timerDestroy < timeDestroy))
			{
				Destroy();
			}
		}
	}
	
	public virtual void Explosion()
	{
		inactive = true;
		bossColl.enabled = false;
		SaveClass.SetFloat("deadBaseVerticalX",baseVertical.position.x);
		SaveClass.SetFloat("deadBaseVerticalY",baseVertical.position.y);
		SaveClass.SetFloat("deadBaseVerticalZ",baseVertical.position.z);
		SaveClass.SetFloat("deadBaseHorizontalX",baseHorizontal.position.x);
		SaveClass.SetFloat("deadBaseHorizontalY",baseHorizontal.position.y);
		SaveClass.SetFloat("deadBaseHorizontalZ",baseHorizontal.position.z);
		SaveClass.SetFloat("deadBossBodyX",bossBody.position.x);
		SaveClass.SetFloat("deadBossBodyY",bossBody.position.y);
		SaveClass.SetFloat("deadBossBodyZ",bossBody.position.z);
		// Restarts the countdown that FixedUpdate uses to call Destroy.
		timerDestroy = 0;
	}
	
	public virtual void Destroy()
	{
		UnityEngine.Vector3 verticalPosition = baseVertical.position;
		verticalPosition.x = SaveClass.GetFloat("deadBaseVerticalX");
		verticalPosition.y = SaveClass.GetFloat("deadBaseVerticalY");
		verticalPosition.z = SaveClass.GetFloat("deadBaseVerticalZ");
		baseVertical.position = verticalPosition;
		UnityEngine.Vector3 horizontalPosition = baseHorizontal.position;
		horizontalPosition.x = SaveClass.GetFloat("deadBaseHorizontalX");
		horizontalPosition.y = SaveClass.GetFloat("deadBaseHorizontalY");
		horizontalPosition.z = SaveClass.GetFloat("deadBaseHorizontalZ");
		baseHorizontal.position = horizontalPosition;
		UnityEngine.Vector3 bodyPosition = bossBody.position;
		bodyPosition.x = SaveClass.GetFloat("deadBossBodyX");
		bodyPosition.y = SaveClass.GetFloat("deadBossBodyY");
		bodyPosition.z = SaveClass.GetFloat("deadBossBodyZ");
		bossBody.position = bodyPosition;
		// Uses the default SendMessage options, which log an error if bossBody has no DisableBoss
		// receiver.
		bossBody.SendMessage("DisableBoss");
	}
}
