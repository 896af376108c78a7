/*
 * Moves a tank enemy back and forth along a RageSpline, turns its turret toward the enemy script's
 * target, and fires pooled projectiles when a ray from the muzzle finds the player. Update handles
 * shooting. While the enemy is active and not turning, Update also advances splinePos in direction
 * dir. Entering a "ChangeDirection" trigger runs MechRotation to turn the body, and dir flips only
 * after the turn ends. During the turn, inTurn halts movement and a cleared canTurn ignores
 * further triggers.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MiniTank : MonoBehaviour 
{ 
	public string pool;
	public RageSpline spline;
	public float splinePos;	
	public Vector3 splineNormal;
	public float speed;
	public float splineDistance;
	public float splineLength;
	public int dir;
	public Transform projectile;
	public Transform spitSound;
	public LayerMask layerToTest;
	public Vector3 splineVect;
	public Transform eyeTransform;
	public Renderer eyeMaterial;
	public float val;
	public float minDistance;
	public Color colorStart;
	public Color colorEnd;
	public Color actualColor;
	public float damping;
	public ParticleSystem blobParticle;
	public ParticleSystem shootParticle;
	public EnemyScript linkToEnemyScript;
	public bool stopRotation;
	public Transform shoterTrans;
	public float constantSpeed;
	public float waitForShoot;
	public Transform turret;
	public Animation turretAnim;
	public bool canTurn;
	public bool inTurn;
	public bool canShoot;
	
	public virtual void  Start (){
		// An unset dir of 0 defaults to -1; the body then faces y 180 for -1 and y 0 otherwise.
		if(dir == 0)
		dir = -1;
		
		canTurn = true;
		canShoot = true;
		
		splinePos= spline.GetNearestSplinePositionWorldSpace (transform.position,100);
		splineLength = spline.GetLength();
		// Speed is scaled here by the total spline length and each frame in Update by the current
		// segment length.
		constantSpeed = speed/splineLength;
		if(dir == -1)
		{
		Vector3 statY = linkToEnemyScript.thisTransform.eulerAngles; statY.y = 180; linkToEnemyScript.thisTransform.eulerAngles = statY;
		}
		else
		{
		Vector3 statY = linkToEnemyScript.thisTransform.eulerAngles; statY.y = 0; linkToEnemyScript.thisTransform.eulerAngles = statY;
		}
	}
	
	public virtual void  Activate (){
		CancelInvoke();
	}
	
	public virtual void  Deactivate (){
		CancelInvoke();
	}
	
	public virtual void  Update (){
		if(canShoot)
		{
		
		RaycastHit2D hit = Physics2D.Raycast(shoterTrans.position, shoterTrans.forward, 100, layerToTest);
		if(hit && hit.collider.CompareTag("Player"))
		{
		// canShoot stays false until ShotAgain has waited waitForShoot seconds, so a player in
		// sight draws one shot per interval.
		canShoot = false;
		Shot();
		}
		}
		if(linkToEnemyScript.isactive)
		{
		Quaternion targetRotation = Quaternion.LookRotation (new Vector3((linkToEnemyScript.targetTrans.position.x), (linkToEnemyScript.targetTrans.position.y), 0) - turret.position);
		turret.rotation = Quaternion.Slerp( turret.rotation, targetRotation, Time.deltaTime * damping );
		// Zeroing local x and z after the slerp leaves only yaw, so the turret only swings
		// sideways; damping times deltaTime sets how far it closes the gap each frame.
		Vector3 statX = turret.localEulerAngles; statX.x = 0; turret.localEulerAngles = statX;
		Vector3 statZ = turret.localEulerAngles; statZ.z = 0; turret.localEulerAngles = statZ;

		float currentDistance = linkToEnemyScript.CheckDistance();

		if(!inTurn)
		{
		splineNormal = spline.GetNormal(splinePos);
		splinePos += dir*Time.deltaTime*constantSpeed/spline.GetSegmentLength (splinePos);
		splineVect = spline.GetPositionWorldSpace(splinePos);
		// The body sits at the spline point raised by the normal's y times splineDistance,
		// flattened to z 0.
		linkToEnemyScript.thisTransform.position = new Vector3(splineVect.x, splineVect.y + splineNormal.y*splineDistance, 0);
		}
		}
	}

	public virtual IEnumerator  ChangeDirection (){
		yield return StartCoroutine(MechRotation());
		dir *= -1;
	}
	
	public virtual void  MoveSound (){
		((AudioSource) GetComponent(typeof(AudioSource))).Play();
	}
	
	public virtual void  Shot (){
		turretAnim.Play("Shoot");
		Vector3 spawnDir = linkToEnemyScript.CheckDirectionPoint(shoterTrans);
		Vector3 spawnPoint = shoterTrans.TransformPoint(0, 0, 0);
		Quaternion spawnRotation = Quaternion.LookRotation(spawnDir);
		PoolManager.Pools[pool].Spawn(projectile, spawnPoint, spawnRotation);
		if (spitSound)
		PoolManager.Pools["EnemySound"].Spawn(spitSound, spawnPoint, spawnRotation);
		StartCoroutine(ShotAgain());
	}
	
	public virtual	IEnumerator  ShotAgain (){
		yield return new WaitForSeconds(waitForShoot);
		canShoot = true;
	}
	
	public virtual void  OnTriggerEnter2D ( Collider2D  other  ){
		if(other.CompareTag("ChangeDirection") && canTurn)
		StartCoroutine(ChangeDirection());
	}

	public virtual IEnumerator  MechRotation (){
		inTurn = true;
		canTurn = false;
		// Facing -1 means y 180, so the body turns to 360, which equals 0; facing 1 turns it back
		// to 180. The final y is then set exactly.
		if(dir == -1)
		{
		yield return StartCoroutine(Rotate(360, 1));
		stopRotation = false;
		Vector3 statY = linkToEnemyScript.thisTransform.eulerAngles; statY.y = 360; linkToEnemyScript.thisTransform.eulerAngles = statY;
		inTurn = false;
		canTurn = true;
		yield break;
		}
		else
		if(dir == 1)
		{
		yield return StartCoroutine(Rotate(180, 1));
		stopRotation = false;
		Vector3 statY = linkToEnemyScript.thisTransform.eulerAngles; statY.y = 180; linkToEnemyScript.thisTransform.eulerAngles = statY;
		inTurn = false;
		canTurn = true;
		yield break;
		}
	}
	
	public virtual IEnumerator  Rotate ( float endAngle ,  float time  ){
		float curAngle = linkToEnemyScript.thisTransform.eulerAngles.y;
		float rate = 1.0f/time;
		float i = 0.0f;
		while (i < 1.0) 
		{
		i += Time.deltaTime * rate;
		// While stopRotation is set the angle is left unchanged, but i keeps advancing, so the
		// coroutine still ends after time seconds.
		if(!stopRotation)
		{
		float angleY = Mathf.LerpAngle(curAngle, endAngle, i);
		Vector3 statY = linkToEnemyScript.thisTransform.eulerAngles; statY.y = angleY; linkToEnemyScript.thisTransform.eulerAngles = statY;
		}
		if(i>=1)
		yield break;
		yield return null;
		} 
	}

	public virtual void  Main (){}
}
