/*
 * Runs a three-phase boss fight. A trigger calls Sveglia to wake the boss, which starts a
 * half-second distance check and a self-rescheduling attack loop in bossActionSelector. The attack
 * methods raise attackNumber and call Wait, which re-queues the selector. Once a phase's limit is
 * passed, the boss switches to waitForFood. While awake, Update turns the head toward the bat or
 * the player and picks a frame of a paused Move animation from its height. ChangePhase reaching 4
 * runs Nanna, which puts the boss back to sleep, cancels every Invoke and saves completion under
 * "Boss1".
 */
using UnityEngine;
using System.Collections;
using LanleLia;
using LanleLia.Save;
using LanleLia.Demo;
using LanleLia.Utility;

[System.Serializable]
public class BossScript : MonoBehaviour
{
	public GameObject bossMusic;
	public LineRenderer[] ropeOne;
	public Transform[] point;
	/// <summary>
	/// Start fills this with each point's world position, so it must be at least as long as point.
	/// </summary>
	public Vector3[] startPoint;

	public Transform head;
	
	public Transform targetTrans;
	public Transform batTarget;
	
	public bool targetBat;
	
	public Transform restTarget;
	public Transform restTarget1;
	public Transform restTarget2;
	/// <summary>
	/// Movement mode read by Update: 0, 1 and 2 pick a rest target, and 100 follows the player's
	/// height.
	/// </summary>
	public int tar;

	/// <summary>
	/// Latch in checkIfPlayer so targetPlayer runs once per approach instead of every half second.
	/// </summary>
	public bool playerNear;
	public Transform lookTargetSleeping;
	
	public Transform shotRotationUp;
	public Transform shotRotationDown;
	
	public Transform shotRotationUpPlus;
	public Transform shotRotationDownPlus;

	public Transform shotRotationStraight;
	
	public Transform fireBall;
	public Transform fireBallUzi;
	public Transform bigFireBall;

	public ParticleSystem flowers;
	public ParticleSystem particleFire2;
	
	public BossHead linkToBossHead;
	
	public bool sleeping;
	public ParticleSystem awakeParticle;
	/// <summary>
	/// Attacks made in the current phase; ChangePhase resets it and waitForFood sets it.
	/// </summary>
	public int attackNumber;
	/// <summary>
	/// For values outside 1 to 3, bossActionSelector schedules nothing, which ends the attack loop.
	/// </summary>
	public int bossPhase;
	
	/// <summary>
	/// Set from the save in Start or by Nanna; Sveglia will not wake the boss while it is true.
	/// </summary>
	public bool complete;
	public float damping;
	
	public AudioSource bossAudioSleep;
	public AudioSource bossAudioWakeUp;
	public AudioSource bossAudioPreEat;
	public AudioSource bossAudioEat;
	public AudioSource bossAudio1;
	public AudioSource bossAudio2;

	public Animator anim;

	/// <summary>
	/// Normalized time from 0 to 1 at which Update holds the Move clip.
	/// </summary>
	public float animFrame;
	public Vector3 animVector;
	
	public int animAwake;
	public int animMove;
	public int animSleep;
	public float animY;

	public GameObject plantHeadDummy;
	public GameObject plantHead;
	
	public Transform lookAtTarget;
	
	public GameObject PlayerObjInScene;
	public CameraScript linkToCameraScript;
	public SaveManager linkToSaveManager;

	public GameObject collidersStatic;
	
	public void  Start (){
		PlayerObjInScene = GameObject.Find("Player");
		linkToCameraScript = GameObject.Find("mainCamera").GetComponent("CameraScript") as CameraScript;
		linkToSaveManager = LanleLiaManager.saveManagerInstance;
		animAwake = Animator.StringToHash("Awake");
		animMove = Animator.StringToHash("Move");
		animSleep = Animator.StringToHash("BackToSleep");
		sleeping = true;
		linkToBossHead.Sleep();
		targetTrans = (GameObject.Find("Player").transform);
        // A saved Boss1 key marks the fight as already won, so the wake trigger does nothing.
        if (SaveClass.Check("Boss1")) complete = true;
		for (int i=0;i<point.Length;i++){
			Transform pointTr = point[i];
			// Empty slots in point are skipped, which leaves their startPoint and ropeOne entries
			// unchanged.
			if (pointTr){
				startPoint[i] = pointTr.position;
				ropeOne[i] = pointTr.GetComponent("LineRenderer") as LineRenderer;
			};
		};
		tar = 0;
	}

	public void  Update (){
		// The target's z is dropped so the head turns within the 2D plane.
		if (sleeping){
			Quaternion targetRot = Quaternion.LookRotation(new Vector3(lookAtTarget.position.x, lookAtTarget.position.y, 0) - head.position);
			head.rotation = Quaternion.Slerp (head.rotation, targetRot, Time.deltaTime * damping);
		} else {
			// When targetBat is set and batTarget exists, the head follows the bat only while the
			// bat is active, and otherwise falls back to the player. Without targetBat it always
			// tracks the player.
			if (targetBat && batTarget) if (batTarget.gameObject.activeInHierarchy) {
				Quaternion targetRotBat = Quaternion.LookRotation(new Vector3(batTarget.position.x, batTarget.position.y, 0) - head.position);
				head.rotation = Quaternion.Slerp (head.rotation, targetRotBat, Time.deltaTime * damping);
 			} else {
				Quaternion targetRotCaso = Quaternion.LookRotation(new Vector3(targetTrans.position.x, targetTrans.position.y, 0) - head.position);
				head.rotation = Quaternion.Slerp (head.rotation, targetRotCaso, Time.deltaTime * damping);
			} else {
				Quaternion targetRotDef = Quaternion.LookRotation(new Vector3(targetTrans.position.x, targetTrans.position.y, 0) - head.position);
				head.rotation = Quaternion.Slerp (head.rotation, targetRotDef, Time.deltaTime * damping);
			}
			// For tar 1 and 2 the chained assignment also moves head.position; tar 0 and 100 move
			// only animVector.
			if (tar == 0) {
				animVector = Vector3.Lerp(head.position, restTarget.position, Time.deltaTime*0.1f);
			} else if (tar == 1) {
				animVector = head.position = Vector3.Lerp(head.position, restTarget1.position, Time.deltaTime*0.2f);
			} else if (tar == 2) {
				animVector = head.position = Vector3.Lerp(head.position, restTarget2.position, Time.deltaTime*0.2f);
			} else if (tar == 100){
				animVector = Vector3.Lerp(animVector,new Vector3(transform.position.x,Mathf.Clamp(targetTrans.position.y,-655,-630),0),Time.deltaTime);
			}

			// Height is measured from -655, the bottom of the clamped range. An animVector.y of
			// -642.5 gives animY 12.5 and animFrame 0.5. Anything 25 or more units away, above or
			// below, clamps to 1.
			animY = (animVector.y+655);

			animFrame = Mathf.Clamp(Mathf.Abs(animY)/25,0,1);
			
			// This lerp runs for every tar, so animVector always drifts toward the player's
			// height, clamped to -655..-630, at this object's x.
			animVector = Vector3.Lerp(animVector,new Vector3(transform.position.x,Mathf.Clamp(targetTrans.position.y,-655,-630),0),Time.deltaTime);
			// With speed 0, the clip stays at the pose chosen by height instead of playing.
			anim.Play("Move",-1,animFrame);
			anim.speed = 0f;
		}
	}

	/// <summary>
	/// Integer Random.Range excludes the upper bound, so tar becomes 0, 1 or 2 and never 100.
	/// </summary>
	public void  changeTarget (){
		tar = Random.Range(0,3);
	}
 
	/// <summary>
	/// Resetting the count gives the new phase its own attack limit.
	/// </summary>
	public void  ChangePhase (){
		bossPhase++;
		attackNumber = 0;
    	if (bossPhase == 4) {
			Nanna();
		}
 
    }
 
    /// <summary>
    /// Distance checks begin after 2 s, and the first attack is chosen after 4 s.
    /// </summary>
    public void  Sveglia (){     
    	if (!complete && sleeping) {
	    	anim.SetTrigger(animAwake);
	    	
	    	bossMusic.SendMessage("PlayMusicBoss");
	    	bossAudioWakeUp.Play();
	    	bossAudioSleep.Stop();
	    	linkToBossHead.Wake();
	    	InvokeRepeating("checkIfPlayer",2 , 0.5f);
	    	Invoke("bossActionSelector",4);
	    	awakeParticle.Play();
		    if (DemoManager.demo_mode) StartCoroutine(EnterDemoScene());
	    }
    }

	/// <summary>
	/// WaitForSeconds uses scaled time, so timeScale is set to 1 first so that the delays can
	/// elapse.
	/// </summary>
	public IEnumerator EnterDemoScene(){
		Time.timeScale = 1f;
		yield return new WaitForSeconds(2.3f);
		linkToCameraScript.CloseCamera();
		yield return new WaitForSeconds(1);
		GameClass.controlDisabled = true;
		Application.LoadLevelAsync("ThanksDemo");
	}
    
    /// <summary>
    /// Until this runs, sleeping stays true and Update keeps the head in its idle look.
    /// </summary>
    public void  EndedWakeUp (){
    	sleeping = false;
    	plantHeadDummy.SetActive(false);
		plantHead.SetActive(true);
		collidersStatic.SetActive(false);
    }
 
    public void  Nanna (){

		collidersStatic.SetActive(true);
		
		bossMusic.SendMessage("StopMusic");
		// With no argument, this stops checkIfPlayer, changeTarget and any pending
		// bossActionSelector. It does not stop a running waitForFood coroutine.
		CancelInvoke();
		bossAudioSleep.Play();
 
		linkToBossHead.Sleep();
		sleeping = true;
		complete = true;
		tar = 0;

        // Start reads this key on later loads to mark the boss complete.
        SaveClass.SetInt("Boss1", 1);
        anim.SetTrigger(animSleep);
		NannaAnim();

		//trophy
		LanleLiaManager.trophyManagerInstance.UnlockTrophy(7);

		GameClass.AddGamePercentage(3);
		linkToSaveManager.Save();
    }
    
    public void  NannaAnim (){
		anim.speed = 1;
        anim.SetTrigger(animSleep);
		anim.speed = 1;
    }

	public void awakeParticleEmit(){
		awakeParticle.Play();
	}
 
    /// <summary>
    /// Stops random repositioning and switches Update to follow the player's height.
    /// </summary>
    public void  targetPlayer (){
		CancelInvoke("changeTarget");
		tar = 100;
    }
    
    public void  checkIfPlayer (){
    	float dis = CheckDistance();
    	// Within 200 units, the boss locks onto the player once. Farther away, changeTarget
    	// restarts every 5 s with an immediate first pick, unless it is already running.
    	if (dis <= 200 && playerNear == false && sleeping == false) {
    		targetPlayer();
    		playerNear = true;
    	} else if (dis > 200 && !IsInvoking("changeTarget") && sleeping == false){
    		playerNear = false;
    		InvokeRepeating("changeTarget",0 , 5);
    	}
    }

	public float CheckDistance(){
    	// Full 3D distance, so z differences count.
    	return Vector3.Distance(targetTrans.position,transform.position);
	}
    
    /// <summary>
    /// The next selection comes 8 s later; the shot itself is handled by linkToBossHead.
    /// </summary>
    public void  attackNormal (){
    	attackNumber++;
    	linkToBossHead.ShotNormal();
    	Wait(8);
    }
    
    public void  attackBigSphere (){
    	attackNumber++;
    	linkToBossHead.ShotBig();
    	Wait(10);
    }
    
    public void  attackUZI (){
    	attackNumber++;
    	linkToBossHead.ShotUZI();
    	Wait(8);
    }
          
    public IEnumerator waitForFood (){
    	// In phase 1 the count stays above the limit of 2, so the next selection feeds again.
    	// Other phases reset it to 0 and resume attacks. The next selection comes in 15 s, and the
    	// pre-eat sound stops after 14 s.
    	attackNumber = 3;
    	if (bossPhase != 1) attackNumber = 0;
    	bossAudioPreEat.Play();
    	linkToBossHead.eat();
    	Wait(15);
    	yield return new WaitForSeconds(14);
    	bossAudioPreEat.Stop(); 
    }
    
    public void  StopWaitingForFood (){
    	bossAudioEat.Play();
    	bossAudioPreEat.Stop(); 
    }
    
    public void  stayStill (){
    	Wait(3);
    }
    
    public void  bossActionSelector (){
    
    	// r runs from 0 to 10. Phase 1 gives 2 of 11 values to staying still, 5 to normal shots
    	// and 4 to UZI. Phase 2 splits them 1, 3, 4 big and 3 UZI. The limit checks are separate
    	// ifs, so when an attack pushes attackNumber past the limit, waitForFood starts in the
    	// same call and its Wait(15) replaces the attack's delay.
    	int r = Random.Range(0,11);
    	    	
    	if (bossPhase == 1){
    		if (attackNumber <= 2){
				OnScreenLog.Add("Phase 1 attack 1");
	    		if (r == 0 || r == 10) stayStill();
	    		if (r == 5 || r == 4 || r == 3 || r == 2 || r == 1) attackNormal();
	    		if (r == 6 || r == 7 || r == 8 || r == 9) attackUZI();
    		}
    		if (attackNumber > 2){
				OnScreenLog.Add("Phase 1 attack 2");
    			StartCoroutine(waitForFood());
    		}
    	}
    	else if (bossPhase == 2){
    		if (attackNumber <= 3){
				OnScreenLog.Add("Phase 2 I");
	    		if (r == 0) stayStill();
	    		if (r == 1 || r == 2 || r == 3) attackNormal();
	    		if (r == 4 || r == 5 || r == 6 || r == 7) attackBigSphere();
	    		if (r == 8 || r == 9 || r == 10) attackUZI();
    		}
    		if (attackNumber > 3){
    			StartCoroutine(waitForFood());
    		}
    	}
    	else if (bossPhase == 3){
    		if (attackNumber <= 2){
				OnScreenLog.Add("Phase 3 I");
 	    		// Phase 3 uses only big shots.
 	    		attackBigSphere(); 
    		}
    		if (attackNumber > 2){
				OnScreenLog.Add("Phase 3 II");
    			StartCoroutine(waitForFood());
    		}
    	}
    }
             
    public void  Wait (float t){
   		// Cancelling first keeps at most one selection pending, so the latest Wait always wins.
   		CancelInvoke("bossActionSelector");
    	Invoke("bossActionSelector", t);
    }
    
    public void  shotNormal (){
    	// Three equally likely patterns fire from 5 units in front of the head: one ball straight,
    	// two split up and down, or three spread wide.
    	int r = Random.Range(0,3);
    	if (r == 0){
    		Vector3 posizione = head.TransformPoint(0,0,5);
    		Quaternion rotazione = head.rotation;
			PoolManager.Pools["BossManager"].Spawn(fireBall, posizione, rotazione);
			PoolManager.Pools["BossManager"].Spawn(particleFire2, posizione, rotazione);
    	}
    	if (r == 1){
    		Vector3 posizione = head.TransformPoint(0,0,5);
    		Quaternion rotazione = shotRotationUp.rotation;
			PoolManager.Pools["BossManager"].Spawn(fireBall, posizione, rotazione);
			
    		Vector3 posizione2 = head.TransformPoint(0,0,5);
    		Quaternion rotazione2 = shotRotationDown.rotation;
			PoolManager.Pools["BossManager"].Spawn(fireBall, posizione2, rotazione2);
			PoolManager.Pools["BossManager"].Spawn(particleFire2, posizione2, rotazione2);

    	}
    	if (r == 2){
    		Vector3 posizione = head.TransformPoint(0,0,5);
    		Quaternion rotazione = head.rotation;
			PoolManager.Pools["BossManager"].Spawn(fireBall, posizione, rotazione);

    		Vector3 posizione1 = head.TransformPoint(0,0,5);
    		Quaternion rotazione1 = shotRotationUpPlus.rotation;
			PoolManager.Pools["BossManager"].Spawn(fireBall, posizione1, rotazione1);

    		Vector3 posizione2 = head.TransformPoint(0,0,5);
    		Quaternion rotazione2 = shotRotationDownPlus.rotation;
			PoolManager.Pools["BossManager"].Spawn(fireBall, posizione2, rotazione2);
			PoolManager.Pools["BossManager"].Spawn(particleFire2, posizione, rotazione);
    	}
    }
    
    /// <summary>
    /// Three big balls always fire: straight, wide up and wide down. A coin flip then adds a fourth
    /// at the narrow up or down angle.
    /// </summary>
    public void  shotBig (){
    	Vector3 posizione = head.TransformPoint(0,0,5);
    	Quaternion rotazione = head.rotation;
		PoolManager.Pools["BossManager"].Spawn(bigFireBall, posizione, rotazione);

    	Vector3 posizione1 = head.TransformPoint(0,0,5);
    	Quaternion rotazione1 = shotRotationUpPlus.rotation;
		PoolManager.Pools["BossManager"].Spawn(bigFireBall, posizione1, rotazione1);

    	Vector3 posizione2 = head.TransformPoint(0,0,5);
    	Quaternion rotazione2 = shotRotationDownPlus.rotation;
		PoolManager.Pools["BossManager"].Spawn(bigFireBall, posizione2, rotazione2);
		
		int r = Random.Range(0,2);
		if (r == 0){
    		Vector3 posizione3 = head.TransformPoint(0,0,5);
    		Quaternion rotazione3 = shotRotationUp.rotation;
			PoolManager.Pools["BossManager"].Spawn(bigFireBall, posizione3, rotazione3);
		}
		if (r == 1){
    		Vector3 posizione4 = head.TransformPoint(0,0,5);
    		Quaternion rotazione4 = shotRotationDown.rotation;
			PoolManager.Pools["BossManager"].Spawn(bigFireBall, posizione4, rotazione4);
		}
		PoolManager.Pools["BossManager"].Spawn(particleFire2, posizione, rotazione);
    }
    
    /// <summary>
    /// One fast ball plus its muzzle particle, along the head's facing.
    /// </summary>
    public void  shotUZI (){
    	Vector3 posizione = head.TransformPoint(0,0,5);
    	Quaternion rotazione = head.rotation;
		PoolManager.Pools["BossManager"].Spawn(fireBallUzi, posizione, rotazione);
		PoolManager.Pools["BossManager"].Spawn(particleFire2, posizione, rotazione);
    }

	/// <summary>
	/// Five flower bursts, fanned across the five aim transforms instead of the head's facing.
	/// </summary>
	public void  shotFlower() {
		Vector3 posizione = head.TransformPoint(0, 0, 5);
		Quaternion rotazione = head.rotation;
		PoolManager.Pools["EssentialParticlePool"].Spawn(flowers,posizione,shotRotationStraight.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flowers,posizione,shotRotationUpPlus.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flowers,posizione,shotRotationDownPlus.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flowers,posizione,shotRotationUp.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flowers,posizione,shotRotationDown.rotation);
	}
}
