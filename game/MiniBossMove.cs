/*
 * Drives a mini boss that circles eight waypoints, fires a timed laser and homing missiles, and
 * can only be damaged in one phase. Update keeps it facing centerPoint. Whenever canMove is set,
 * Update clears it and starts Actions, so only one action runs at a time; each action, or Hit,
 * sets canMove again when it finishes. Activate starts the repeating Shot timer that switches the
 * laser on. While laserOn holds, Update draws the beam and damages the player.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MiniBossMove : MonoBehaviour 
{
	public string pool;
	public Transform[] movePoints;
	public Transform centerPoint;
	public Transform[] missileStartingPoint;
	public bool canMove;
	public bool laserOn;
	public int currentPoint;
	public bool gotHit;
	public LineRenderer laserLine;
	public ParticleSystem laserParticleHit;
	public Transform projectileHome;
	public LayerMask layerToTest;
	public LayerMask layerToTestPlayer;
	public EnemyScript linktoEnemyScript;
	public PlayerController linktoPlayerController;

	public virtual void  Start (){
		linktoPlayerController = (PlayerController) GameObject.Find("Player").GetComponent("PlayerController");
		((Renderer) GetComponent(typeof(Renderer))).material.color = Color.white;
		 linktoEnemyScript.noDamage = true;
	}
	
	public virtual void  Activate (){
		// First Shot after 2 s, then every 5 s, the same length as one LaserOn burst.
		InvokeRepeating("Shot", 2, 5);
		((Renderer) GetComponent(typeof(Renderer))).material.color = Color.white;
		linktoEnemyScript.noDamage = true;
		canMove = true;
		laserLine.SetPosition(0,new Vector3(0,0,0));
		laserLine.SetPosition(1, new Vector3(0,0,0));
	}

	public virtual void  Update (){
		linktoEnemyScript.thisTransform.LookAt(centerPoint.position);
		
		if(canMove)
		{
		canMove = false;
		StartCoroutine(Actions());
		}
		
		if(laserOn)
		{
		if(!laserParticleHit.isPlaying)
		laserParticleHit.Play();

		Vector3 dir = linktoEnemyScript.thisTransform.TransformDirection(Vector3.forward);
		RaycastHit hit = new RaycastHit();
	 	
		// This ray only places the visible beam at z -2 and the hit particle at z -3; damage comes
		// from the sphere cast below.
		if (Physics.Raycast (linktoEnemyScript.thisTransform.position, dir,out hit, 200, layerToTest)) 
		{
		laserLine.SetPosition(0, new Vector3(linktoEnemyScript.thisTransform.position.x, linktoEnemyScript.thisTransform.position.y, -2));
		laserLine.SetPosition(1, new Vector3(hit.point.x, hit.point.y, -2));
		laserParticleHit.transform.position = new Vector3(hit.point.x, hit.point.y, -3);
		}
		
		// Radius 1 sphere cast along the boss's forward at z 0. Every hit calls DoDamage with
		// 0.02, so damage adds up per frame and per hit while the beam is on.
		RaycastHit[] hits = Physics.SphereCastAll(new Vector3(linktoEnemyScript.thisTransform.position.x, linktoEnemyScript.thisTransform.position.y, 0), 1, dir, 200, layerToTestPlayer);
		for(int i = 0; i<hits.Length; i++)
		{
		hit = hits[i];
		if(hits!=null)
		{
		linktoPlayerController.DoDamage(0.02f, hit.point, false, 1.0f, false, 500.0f);
		} 
		}
		}
		else
		if(!laserOn)
		{
		laserParticleHit.Stop();
		laserParticleHit.transform.position = new Vector3(0,0,0.2f);
		laserLine.SetPosition(0,new Vector3(0,0,0));
		laserLine.SetPosition(1, new Vector3(0,0,0));
		}
	}
	
	public virtual IEnumerator  Hit (){
		// Acts only in the vulnerable phase. ShotHoming(5,1) spawns six missiles one second apart,
		// because the loop runs while i <= number. It then circles 20 points at 0.5 s each, about
		// 10 s, and waits 1 s before the next action.
		if(!linktoEnemyScript.noDamage)
		{
		gotHit = true;
		((Renderer) GetComponent(typeof(Renderer))).material.color = Color.white;
		linktoEnemyScript.noDamage = true;
		canMove = false;
		StartCoroutine(ShotHoming(5,1));

		yield return StartCoroutine(MoveClockwise(20, 0.5f));
		yield return new WaitForSeconds(1);
		canMove = true; 
		gotHit = false;
		}
	}
	
	public virtual IEnumerator  Actions (){
		// Integer Random.Range excludes the upper bound, so rnd is 0, 1 or 2 and step is 1 to 7.
		int rnd = Random.Range(0,3);
		float speed = Random.Range(0,1);
		int step = Random.Range(1,8);
		if(rnd == 0)
		{
		CancelInvoke("Shot");
		StartCoroutine(ShotHomingPos(0.1f));
		((Renderer) GetComponent(typeof(Renderer))).material.color = Color.red;
		linktoEnemyScript.noDamage = false;

		// The vulnerable phase lasts up to 12 s and ends early once gotHit is set. After a hit,
		// Hit rather than this branch restores canMove.
		for(float wait = 0; wait < 12 && !gotHit; wait += Time.deltaTime)
		yield return null;
		InvokeRepeating("Shot", 2, 5);
		if(!gotHit)
		{
		((Renderer) GetComponent(typeof(Renderer))).material.color = Color.white;
		linktoEnemyScript.noDamage = true;
		canMove = true;
		}
		}
		
		if(rnd == 1)
		{
		yield return StartCoroutine(MoveClockwise(step, 1));
		yield return new WaitForSeconds(1);
		canMove = true; 
		}
		
		if(rnd == 2)
		{
		yield return StartCoroutine(MoveCounterClock(step, 1));
		yield return new WaitForSeconds(1); 
		canMove = true; 
		}
	}
	
	public virtual void  Shot (){
		int rnd = Random.Range(0,2);
		if(rnd == 0)
		if(!laserOn)
		StartCoroutine(LaserOn());
	}
	
	public virtual IEnumerator  ShotHoming ( int number ,  float time  ){
		int i = 0;
		while(i<=number)
		{
		Vector3 spawnPoint = linktoEnemyScript.thisTransform.position;
		Quaternion spawnRotation = Quaternion.identity;
		PoolManager.Pools[pool].Spawn(projectileHome, spawnPoint, spawnRotation);
		i++;
		yield return new WaitForSeconds(time);
		}
	}
	
	public virtual IEnumerator  ShotHomingPos ( float time  ){
		int i = 0;
		// Missile i leaves missileStartingPoint[i], so at least five entries are needed.
		while(i<5)
		{
		Vector3 spawnPoint = missileStartingPoint[i].position;
		Quaternion spawnRotation = Quaternion.identity;
		PoolManager.Pools[pool].Spawn(projectileHome, spawnPoint, spawnRotation);
		i++;
		yield return new WaitForSeconds(time);
		}
	}
	
	public virtual IEnumerator  MoveClockwise ( int lastStep ,  float speed  ){
		int step = 0;
		int i = currentPoint;
		while (step < lastStep)
		{
		step++;
		i++;
		// The index wraps after 8, so movePoints needs eight entries. For example, from
		// currentPoint 6 with lastStep 3 the boss visits 7, 0 and 1. currentPoint is updated after
		// each leg.
		if(i==8)
		i = 0;
		yield return StartCoroutine(Move(linktoEnemyScript.thisTransform.position, movePoints[i].position, speed));
		currentPoint = i;
		}
	}
	
	public virtual IEnumerator  MoveCounterClock ( int lastStep ,  float speed  ){
		int step = 0;
		int i = currentPoint;
		while (step < lastStep)
		{
		step++;
		i--;
		if(i<0)
		i = 7;
		yield return StartCoroutine(Move(linktoEnemyScript.thisTransform.position, movePoints[i].position, speed));
		currentPoint = i;
		}
	}
	
	public virtual IEnumerator  Move ( Vector3  startPos ,  Vector3  endPos ,  float time  ){

		float i = 0.0f;
		// Example: time 0.5 gives rate 2, so with 0.02 s frames i grows by 0.04 and the move takes
		// 25 frames. Lerp clamps i, so the last frame lands on endPos.
		float rate = 1.0f/time;
		while (i < 1.0f) 
		{
		i += Time.deltaTime * rate;
		linktoEnemyScript.thisTransform.position = Vector3.Lerp(startPos, endPos, i);
		if(i>=1)
		yield break;
		yield return null;
		}
	}
	
	public virtual IEnumerator  LaserOn (){
		laserOn = true;
		yield return new WaitForSeconds(5);
		laserOn = false;
	}
	
	public virtual void  Main (){}
}
