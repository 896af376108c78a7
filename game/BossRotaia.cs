/*
 * Drives a rail boss that slides between the nodes of a square grid. It works as a state machine
 * stepped in FixedUpdate on bossStatus and a shared startTimer. It sleeps until the player comes
 * within minDistance, fades in its rails and eye, and makes numberMoves quick hops. It then
 * alternates a timed wait, in which it fires one of three shot patterns chosen by rand, with a
 * move to a random available neighbour. A TurboHit during a wait pushes it one node away from the
 * player, and landing on an unavailable node costs a hit, the third being fatal; Update aims and
 * fades on flags FixedUpdate sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Nodes in nodes are read row by row: index i sits at row i / size and column i % size, so with 16
/// nodes index 5 is row 1, column 1.
/// </summary>
public class BossRotaia : MonoBehaviour {
	public GameObject bossMusic;
	
	//NODOS
	public NodoRotaia[] nodes;
	/// <summary>
	/// The node the boss sits on or is heading to; it is switched to the destination as soon as a
	/// move starts and marked undamageable then.
	/// </summary>
	public NodoRotaia actual_node = null;
	public NodoRotaia temp_node = null;
	/// <summary>
	/// Set by TurboHit to the neighbour away from the player; ForceMove reads it when the push ends
	/// to decide whether the landing counts as a hit.
	/// </summary>
	public NodoRotaia forced_node = null;
	/// <summary>
	/// The node being left; it becomes damageable again once a move or push starts from it.
	/// </summary>
	private NodoRotaia old_node = null;
	private NodoRotaia next_node = null;

	//RAILS
	private Vector3 smallWheelVector = Vector3.zero;
	private Vector3 mediumWheelVector = Vector3.zero;
	private Vector3 bigWheelVector = Vector3.zero;
	
	//VARIOUS
	private Vector3 start_node = Vector3.zero;
	/// <summary>
	/// start_node and goTo_node take x and y from nodes but keep the boss's own z, so lerping
	/// between them never changes its depth.
	/// </summary>
	private Vector3 goTo_node = Vector3.zero;
	public Vector3 tempPos = Vector3.zero;
	private Vector3 collisionDirection = Vector3.zero;
	private Vector3 playerPosition = Vector3.zero;
	/// <summary>
	/// Scratch position shared by the attack code, SpawnFlowers and DoDamage; the sweep pattern
	/// relies on the x and y left here by its previous phase.
	/// </summary>
	private Vector3 pos = Vector3.zero;
	/// <summary>
	/// Start leaves this holding the last node's neighbours, and getNextNode clears and refills it,
	/// so getNextNode needs Start to have run first.
	/// </summary>
	private List<int> directions;
	/// <summary>
	/// Transforms of nodes in the same order, so a node's ID indexes straight into this array.
	/// </summary>
	private Transform[] position_nodes;
	
	//TRANSFORM
	public Transform thisTransform = null;
	public Transform nextNodeTransform = null;
	public Transform smallWheelTransform = null;
	public Transform mediumWheelTransform = null;
	public Transform bigWheelTransform = null;
	public Transform turret = null; 
	public Transform turretEye = null; 
	public Transform old_transform = null;
	public Transform rail1 = null;
	public Transform rail2 = null;
	public Transform rail3 = null;
	public Transform rail4 = null;
	public Transform rail5 = null;
	public Transform rail6 = null;
	public Transform rail7 = null;
	public Transform rail8 = null;
	public Transform flowerSpawn1 = null;
	public Transform flowerSpawn2 = null;
	public Transform flowerSpawn3 = null;
	public Transform flowerSpawn4 = null;
	public Transform flowerSpawn5 = null;
	public Transform flowerSpawn6 = null;
	public Transform flowerSpawn7 = null;
	public Transform flowerSpawn8 = null;
	public Transform spark1 = null;
	public Transform spark2 = null;
	public Transform spark3 = null;
	public Transform spark4 = null;
	public GameObject doorOpener = null;
	public GameObject boostBoss = null;
	private Transform playerTransform = null;
	
	//TIMERS
	public float timeBossAim = 2f;
	public float timeNodeAwake;
	public float timeBossAwake;
	public float timeAwake = 1f;
	public float timeMove;
	public float timeSuperMove;
	public float timeSuperWait;
	public float timeWait;
	/// <summary>
	/// Replaces timePreAttack after a push interrupts an attack; Wait restores the old value from
	/// timeStored once the next attack ends.
	/// </summary>
	public float timeInterrupted;
	public float timePreAttack;
	public float timeAttack;
	public float timeForce;
	public float timeForcedWait;
	public float timeDamaged;
	public float railTime = 1f;
	public float eyeTime = 2f;
	
	//CURVES
	public AnimationCurve curve = null;
	public AnimationCurve curveBigWheel = null;
	public AnimationCurve curveForceMove = null;
	public AnimationCurve curveSuper = null;
	public AnimationCurve curveVibration = null;
	
	//ACCESSORIES
	public float minDistance = 200f;
	public int numberMoves = 5;
	
	//PARAMETERS
	public float smallWheelRotation;
	public float mediumWheelRotation;
	public float bigWheelRotation;
	public float dumpingRotation;
	public float attackTwoRotation;
	public float attackOneDelay;
	public float attackTwoDelay;
	public float attackThreeDelay;
	/// <summary>
	/// attackTimer paces the shot patterns and startTimer measures time in the current state; both
	/// advance in FixedUpdate.
	/// </summary>
	public float attackTimer;
	public float startTimer;
	public float railTimer;
	public float eyeTimer;
	public float t;
	public float r1;
	public float r2;
	public float r3;
	
	//MATERIALS
	public Material baseMaterial = null;
	public Material baseTurretMaterial = null;
	public Material noDamageMaterial = null;
	public Material damageMaterial = null;
	/// <summary>
	/// Full colour of rails and eye; the fades lerp between black and this.
	/// </summary>
	private Color defaultColor = new Color(1f, 0f, 0.4f);
	
	//SOUNDS
	public Transform noDamageSound = null;
	public ParticleSystem noDamageEffect= null;
	
	//PARTICLES
	public ParticleSystem	cannonShot = null;
	public ParticleSystem	firstShot = null;
	public ParticleSystem	secondShot = null;
	public ParticleSystem	thirdShot = null;
	public ParticleSystem	fourthShot = null;
	public ParticleSystem	waveShot = null;
	public ParticleSystem	flower = null;
	public ParticleSystem	preShot = null;
	public ParticleSystem	preShot2 = null;
	public ParticleSystem	bossHit = null;
	public ParticleSystem	bossDamage = null;
	public ParticleSystem	bossKill = null;
	public AudioSource	moveSound;
	public AudioSource	stopSound;
	public AudioSource	smallExplosionSound;
	public AudioSource	bigExplosionSound;
	public Transform		particleShot;
	public Transform		bossHitParticle;
	
	//CONTROLS
	public int damCount;
	public int numberShots;
	/// <summary>
	/// Hops done in the current SuperWait run, compared with numberMoves.
	/// </summary>
	public int move;
	public bool attack;
	public bool follow;
	public bool awakeRails;
	public bool awakeBoss;
	public bool death;
	public bool preShotBool;
	public bool preShotBool2;
	/// <summary>
	/// Step of the sweep pattern, 0 to 3; setting it to 0 restarts the sweep.
	/// </summary>
	public int rotationPhase;
	private int index;
	private int size;
	public Color lerpedColorRotaia;
	public Color lerpedColorEye;
	private int i;
	private int counterShots;
	/// <summary>
	/// Chooses the attack pattern: 0 aimed, 1 sweep, 2 straight third shot.
	/// </summary>
	private int rand;
	private float firstWheelsOrientation;
	private float secondWheelsOrientation;
	private float thirdWheelsOrientation;
	/// <summary>
	/// Signed turning speed used by SuperTurretAim during the sweep.
	/// </summary>
	private float dir;
	private float targetAngle;
	/// <summary>
	/// Angle in radians between sweep shots, 2π / numberShots.
	/// </summary>
	private float angleShot;
	/// <summary>
	/// Untouched copy of timePreAttack taken in SetStart.
	/// </summary>
	private float timeStored;
	private Quaternion direction;
	private Quaternion rot;
	private Quaternion quatCollision;
	
	public enum Status { Sleeping, Awake, Move, Wait, ForceMove, ForcedWait, SuperWait, SuperMove, Damaged, Death };
	public Status bossStatus;

	void Start () {
		// Needs an object named Player in the scene; its transform feeds the distance check,
		// aiming and push direction.
		playerTransform = GameObject.Find("Player").GetComponent<Transform>();
		
		position_nodes = new Transform[nodes.Length];
		
		// The grid is treated as square, so 16 nodes give size 4; the border tests below use 3 as
		// the last row and column index, which matches a size of 4.
		size = (int) Mathf.Sqrt(nodes.Length);
		for(i = 0; i < nodes.Length; i++){
			position_nodes[i] = nodes[i].gameObject.transform;
			nodes[i].setID(i);
			// A fresh list per node is handed over as an array, so nodes don't share neighbour
			// storage.
			directions = new List<int>();
			
			// Neighbours are gathered as up, down, left, right; for i = 5 with size 4 that gives
			// 1, 9, 4 and 6.
			if( (i / size) > 0 ){
				directions.Add(i - size);
			}
			
			if( (i / size) < 3 ){
				directions.Add(i + size);
			}
			
			if( (i % size) != 0 ){
				directions.Add(i - 1);
			}
			
			if( (i % size) != 3 ){
				directions.Add(i + 1);
			}
			
			nodes[i].setDirections(directions.ToArray());
			// All nodes start unavailable and undamageable; ActivateNodes wakes them once the
			// player arrives.
			nodes[i].setAvailable(false);
			nodes[i].canBeDamaged(false, nodes[i].getID());
		}
		SetStart();
	}
	
	/// <summary>
	/// Runs per frame for visuals only, while state changes happen in FixedUpdate; a zero time
	/// scale freezes aiming and fades.
	/// </summary>
	void Update () {
		if(Time.timeScale == 0f){
			return;
		}
		
		if(follow){TurretAim();}
		if(awakeRails){ActivateRails();}
		if(awakeBoss){ActivateEye();}
		// After death the fades keep running every frame, taking rails and eye back to black.
		if(death)
		{
			DeactivateRails();
			DeactivateEye();
		}
	}
	
	/// <summary>
	/// Re-arms every node and refreshes its colour after a counted hit.
	/// </summary>
	private void UpdateNodes(){
		for(i = 0; i < nodes.Length; i++){
			nodes[i].ReactivateNode();
			nodes[i].UpdateColor();
		}
	}
	
	/// <summary>
	/// Wakes all nodes when the fight starts, with their first colour.
	/// </summary>
	private void ActivateNodes(){
		for(i = 0; i < nodes.Length; i++){
			nodes[i].ReactivateNode();
			nodes[i].FirstColor();
			nodes[i].awakeNodes = true;
		}
	}
	
	private void DeactivateNodes(){
		for(i = 0; i < nodes.Length; i++){
			nodes[i].ShutdownNode();
		}
	}
	
	/// <summary>
	/// Both timers advance every physics step whatever the state; each state zeroes startTimer when
	/// it hands over so the next one measures from zero.
	/// </summary>
	void FixedUpdate () {
		startTimer += Time.fixedDeltaTime;
		attackTimer += Time.fixedDeltaTime;
		
		switch(bossStatus){
			case Status.Sleeping:
				
				float tempDistance = CheckDistance();
				if( tempDistance <= minDistance){
					ActivateNodes();
					// The node the boss sits on stays undamageable while it is occupied.
					actual_node.canBeDamaged(false, actual_node.getID());
					startTimer = 0f;
					
					bossMusic.SendMessage("PlayMusicBoss");
					
					bossStatus = Status.Awake;
				}
			break;
			
			// Thresholds are cumulative: with firstBlinkTime 1, eyeTime 2, inspector timeBossAim 2
			// and timeAwake 1, rails fade from 1 s, eye from 3 s, aiming from 5 s, and the hops
			// start at 6 s.
			case Status.Awake:
				if(startTimer >= timeNodeAwake){
					awakeRails = true;
				}
				
				if(startTimer >= timeBossAwake){
					awakeBoss = true;
				}
				
				if(startTimer >= timeBossAim){
					follow = true;
				}
				
				if(startTimer >= timeAwake){
					startTimer = 0f;
					bossStatus = Status.SuperWait;
				}
			break;
			
			case Status.Wait:
				
				// timeWait spans pre-attack, attack and the inspector wait, so the next move
				// starts only after the attack window has closed.
				if(startTimer >= timeWait){
					old_node = actual_node;
					old_node.canBeDamaged(true, old_node.getID());
					old_transform = old_node.transform;
					
					// With no available neighbour the boss moves to its own node, keeping the same
					// state flow with start and end equal.
					next_node = getNextNode();
					
					if(next_node != null){
						actual_node = next_node;
						nextNodeTransform = actual_node.transform;
						start_node = new Vector3(old_transform.position.x, old_transform.position.y, thisTransform.position.z);
						goTo_node = new Vector3(nextNodeTransform.position.x, nextNodeTransform.position.y, thisTransform.position.z);
					}else{
						actual_node = old_node;
						nextNodeTransform = old_transform;
						start_node = new Vector3(old_transform.position.x, old_transform.position.y, thisTransform.position.z);
						goTo_node = new Vector3(nextNodeTransform.position.x, nextNodeTransform.position.y, thisTransform.position.z);
					}
					
					actual_node.canBeDamaged(false, actual_node.getID());
					moveSound.Play();
					startTimer = 0f;
					bossStatus = Status.Move;
				}else{
					// Between timePreAttack and timeAttack the attack flag lets the shooting code
					// below fire; when it closes, a shortened timePreAttack is restored and aiming
					// resumes.
					if( startTimer >= timePreAttack ){
						attack = true;
						if(startTimer >= timeAttack){
							attack = false;
							timePreAttack = timeStored;
							follow = true;
						}
					} else if(!attack){
						
						// Before the attack window one warning effect plays once; preShotBool is
						// set by a normal move and preShotBool2 by a push.
						if(preShotBool){
							preShot.Play();
							preShotBool = false;
						} else if(this.preShotBool2){
							this.preShot2.Play();
							this.preShotBool2 = false;
						}
						
					}
					// Set again every step so the occupied node stays undamageable while waiting.
					actual_node.canBeDamaged(false, actual_node.getID());
				}
			break;
			
			
			case Status.SuperWait:
				// Opening or post-hit run of numberMoves fast hops with no attacks between them.
				if(move < numberMoves){
					if(startTimer >= timeSuperWait){
						old_node = actual_node;
						old_node.canBeDamaged(true, old_node.getID());
						old_transform = old_node.transform;
						
						next_node = getNextNode();
						
						if(next_node != null){
							actual_node = next_node;
							nextNodeTransform = actual_node.transform;
							start_node = new Vector3(old_transform.position.x, old_transform.position.y, thisTransform.position.z);
							goTo_node = new Vector3(nextNodeTransform.position.x, nextNodeTransform.position.y, thisTransform.position.z);
						}else{
							actual_node = old_node;
							nextNodeTransform = old_transform;
							start_node = new Vector3(old_transform.position.x, old_transform.position.y, thisTransform.position.z);
							goTo_node = new Vector3(nextNodeTransform.position.x, nextNodeTransform.position.y, thisTransform.position.z);
						}
						actual_node.canBeDamaged(false, actual_node.getID());
						moveSound.Play();
						startTimer = 0f;
						bossStatus = BossRotaia.Status.SuperMove;
					}else{
						actual_node.canBeDamaged(false, actual_node.getID());
					}					
				} else {
					// After the last hop SuperMove has just zeroed startTimer, so the normal Wait
					// begins from zero.
					move = 0;
					preShotBool = true;
					moveSound.Stop();
					stopSound.Play();
					bossStatus = Status.Wait;
				}
			break;
			
			// Eases the boss along curve over timeMove while spinning the wheels.
			case Status.Move:
				if(startTimer < timeMove){  
					t = curve.Evaluate(startTimer/timeMove);

					if( old_transform.position != (goTo_node) ){
						SetWheelsRotation(old_transform.position.x, nextNodeTransform.position.x, old_transform.position.y, nextNodeTransform.position.y, Time.fixedDeltaTime, timeMove);
						thisTransform.position = Vector3.Lerp(start_node, goTo_node, t);	
					}
				}else{
					// When the boss stayed put, next_node is null and both transforms are the
					// same, so this guard keeps actual_node from being set to null.
					if( old_transform.position != (nextNodeTransform.position) ){
						old_node.canBeDamaged(true, old_node.getID());
						actual_node = next_node;
					}
					preShotBool = true;
					moveSound.Stop();
					stopSound.Play();
					bossStatus = Status.Wait;
					startTimer = 0f;
					
					// Random.Range on ints excludes the upper bound, so rand runs 0..damCount:
					// only pattern 0 before any hit, 0 or 1 after one, 0 to 2 after two. Picking 1
					// restarts the sweep from phase 0.
					rand = UnityEngine.Random.Range(0, (1 + damCount));
					if(rand == 1){rotationPhase = 0;}
				}
			break;
			
			case Status.SuperMove:
				// Same travel as Move with curveSuper and timeSuperMove; each finished hop bumps
				// move and returns to SuperWait.
				if(startTimer < timeSuperMove){  
					t = curveSuper.Evaluate(startTimer/timeSuperMove);

					if( old_transform.position != (goTo_node) ){
						SetWheelsRotation(old_transform.position.x, nextNodeTransform.position.x, old_transform.position.y, nextNodeTransform.position.y, Time.fixedDeltaTime, timeSuperMove);
						thisTransform.position = Vector3.Lerp(start_node, goTo_node, t);	
					}
				}else{
					if( old_transform.position != (nextNodeTransform.position) ){
						old_node.canBeDamaged(true, old_node.getID());
						actual_node = next_node;
					}
					startTimer = 0f;
					move++;
					bossStatus = Status.SuperWait;
				}
			break;
			
			case Status.ForceMove:
				// Slides from the node it was on toward forced_node with sparks on.
				if(startTimer < timeForce){
	
					if( thisTransform.position != (goTo_node) ){
						thisTransform.position = Vector3.Lerp(start_node, goTo_node, curveForceMove.Evaluate(startTimer/timeForce));
						StartSpark();
					}
				}else{
					StopSpark();
					
					old_node = actual_node;
					old_node.canBeDamaged(true, old_node.getID());
					
					actual_node = forced_node;

					// Landing on a node that reports itself unavailable is a counted hit; an
					// available node only ends the push.
					if(!actual_node.isAvailable()){
						damCount ++;

						LanleLia.LanleLiaManager.controllerManagerInstance.DoVibrate(this.curveVibration, 0.35f);

						// The third hit shuts all nodes down and sets Death, whose one-time block
						// runs on the next step.
						if(damCount >= 3){
							follow = false;
							bossKill.Play();
							moveSound.Stop();
							bigExplosionSound.Play();
							DeactivateNodes();
							this.bossStatus = BossRotaia.Status.Death;
							this.EmitDamage();
						}else{
							// After a hit the pattern follows the damage: the first hit gives rand
							// 1, the sweep, restarted from phase 0; the second gives rand 2.
							rand = damCount;
							if(rand == 1){rotationPhase = 0;}
							follow = false;
							StartCoroutine(DamageMesh());
							moveSound.Stop();
							smallExplosionSound.Play();
							bossDamage.Play();
							startTimer = 0f;
							bossStatus = Status.Damaged;
							UpdateNodes();
							this.EmitDamage();
							this.SpawnFlowers();
						}
					}else{
						follow = false;
						moveSound.Stop();
						stopSound.Play();
						startTimer = 0;
						bossStatus = Status.ForcedWait;
						
						rand = UnityEngine.Random.Range(0, (1 + damCount));
						if(rand == 1){rotationPhase = 0;}
						
					}
					startTimer = 0f;
				}
			break;
			
			case Status.ForcedWait:
				// Pause after a harmless push, then a normal Wait with the second warning effect.
				if(startTimer > timeForcedWait){
					startTimer = 0f;
					follow = true;
					preShotBool2 = true;
					bossStatus = Status.Wait;
				}
			break;
			
			case Status.Damaged:
				// After timeDamaged the boss starts a new run of fast hops through SuperWait.
				if(startTimer > timeDamaged){
					startTimer = 0f;
					follow = true;
					bossStatus = Status.SuperWait; 
				}
			break;
			
			case Status.Death:
				// The death flag makes this block run once; afterwards Update keeps fading rails
				// and eye out.
				if(!death){
					railTimer = 0f;
					// Mathf.Lerp and Color.Lerp both clamp, so the fade factor is railTime times
					// railTimer capped at 1; the default railTime 1 fades in over 10 s at 0.1 per
					// second, while 3 fades out in about 3.3 s.
					railTime += 2f;
					eyeTimer = 0f;
					
					doorOpener.SendMessage("DoorTriggerOpen");
					boostBoss.SendMessage("Explosion");
					// SaveState and AddGamePercentage are sent to this boss's own object, so they
					// reach its other components.
					base.gameObject.SendMessage("SaveState",1);
					LanleLia.LanleLiaManager.trophyManagerInstance.UnlockTrophy(10);
					base.gameObject.SendMessage("AddGamePercentage");
					bossMusic.SendMessage("StopMusic");
					awakeRails = false;
					awakeBoss = false;
					
					this.death = true;
				}
			break;
		}
		
		// Fires only while attack is set, which Wait opens between timePreAttack and timeAttack;
		// each pattern also checks for Wait.
		if(attack){
			
			switch(rand){
				case 0:
					// Every attackOneDelay seconds spawns muzzle flash and shot r1 units ahead
					// along the turret's forward, rotated by the last rotation aiming stored in
					// direction.
					if(attackTimer > attackOneDelay && bossStatus == Status.Wait){
						pos.x = thisTransform.position.x + turret.TransformVector(Vector3.forward).x * r1;
						pos.y = thisTransform.position.y + turret.TransformVector(Vector3.forward).y * r1;
						pos.z = 0f;
						PoolManager.Pools["RotaiaPoolManager"].Spawn(cannonShot, pos, direction);
						PoolManager.Pools["RotaiaPoolManager"].Spawn(firstShot, pos, direction);
						attackTimer = 0f;
					}
				break;
					
				case 1:
					// Sweep: with tracking off, the turret turns round a circle of radius r2 and
					// fires at points angleShot apart.
					if(bossStatus == Status.Wait){
						switch(rotationPhase){
							case 0:
								// First target is r2 to the boss's right; dir takes its sign from
								// the gap between the turret's and the target's angles.
								attackTimer = 0f;
								follow = false;
								counterShots = 0;
								pos.x = thisTransform.position.x + r2;
								pos.y = thisTransform.position.y;
								pos.z = thisTransform.position.z;
								rot = Quaternion.FromToRotation(Vector3.forward, pos - thisTransform.position);
								if(turret.rotation.eulerAngles.x - rot.eulerAngles.x < 180){
									dir = 1f * attackTwoRotation;
								}else{
									dir = -1f * attackTwoRotation;
								}
								rotationPhase = 1;
								break;
								
							case 1:
								// Turns one step per physics update until the gap is within one
								// step size, attackTwoRotation * dumpingRotation.
								SuperTurretAim();
								if (Mathf.Abs(rot.eulerAngles.z - turret.rotation.eulerAngles.x) < (attackTwoRotation * dumpingRotation)){
									attackTimer = 0f;
									rotationPhase = 2;
								}
								break;
								
							case 2 :
								// Fires at the current point, then moves to the next one
								// counterclockwise; with numberShots 8 the points sit every 45
								// degrees. dir becomes a fixed speed for the next turn.
								dir = angleShot / attackTwoDelay / dumpingRotation;
								pos.z = 0f;
								
								PoolManager.Pools["RotaiaPoolManager"].Spawn(cannonShot, pos, rot);
								PoolManager.Pools["RotaiaPoolManager"].Spawn(secondShot, pos, rot);
								attackTimer = 0f;
									
								counterShots ++;
								pos.x = thisTransform.position.x + Mathf.Cos(angleShot * counterShots) * r2;
								pos.y = thisTransform.position.y + Mathf.Sin(angleShot * counterShots) * r2;
								pos.z = thisTransform.position.z;
								rot = Quaternion.FromToRotation(Vector3.forward, pos - thisTransform.position);
								rotationPhase = 3;
								break;
								
							case 3 :
								// Keeps turning until attackTwoDelay has passed, then fires again;
								// the sweep loops while the attack window stays open.
								SuperTurretAim();
								if(attackTimer > attackTwoDelay){
									rotationPhase = 2;
								}
								break;
						}
					}
					break;
					
				case 2:
					// Every attackThreeDelay seconds fires thirdShot r3 ahead using the turret's
					// actual rotation.
					if(attackTimer > attackThreeDelay && bossStatus == Status.Wait){
						pos.x = thisTransform.position.x + turret.TransformVector(Vector3.forward).x * r3;
						pos.y = thisTransform.position.y + turret.TransformVector(Vector3.forward).y * r3;
						pos.z = 0f;
						PoolManager.Pools["RotaiaPoolManager"].Spawn(thirdShot, pos, turret.rotation);
						attackTimer = 0f;
					}
				break;
			}

		}
	}
	
	/// <summary>
	/// Pre-multiplying turns the turret about the world z axis by dir * dumpingRotation degrees per
	/// call; the result is also kept in direction for pattern 0.
	/// </summary>
	public void SuperTurretAim(){
		direction = Quaternion.Euler(dir * dumpingRotation * Vector3.forward) * turret.rotation;
		turret.rotation = direction;
	}
	
	/// <summary>
	/// Puts the boss asleep on node 5 and turns stage durations into cumulative thresholds; it adds
	/// to the public timer fields, so each call builds on their current values.
	/// </summary>
	public void SetStart() {
		thisTransform.position = new Vector3(position_nodes[5].position.x, position_nodes[5].position.y, 6.94f);
		actual_node = nodes[5];
		
		StopSpark();
		bossStatus = Status.Sleeping;
		attack = false;
		follow = false;
		awakeRails = false;
		awakeBoss = false;
		
		timeNodeAwake = actual_node.firstBlinkTime;                           
		timeBossAwake = timeNodeAwake + eyeTime;                  
		timeBossAim = timeBossAim + timeBossAwake;
		timeAwake = timeAwake + timeBossAim;
		timeWait = timeWait + timePreAttack + timeAttack;
		timeStored = timePreAttack;
		
		lerpedColorRotaia = Color.black;
		lerpedColorEye = Color.black;
		
		SetRailsColor();
		turretEye.GetComponent<MeshRenderer>().materials[1].color = lerpedColorEye;
		turretEye.GetComponent<MeshRenderer>().materials[2].color = lerpedColorEye;
		
		// With zero shots the angle is 0 and numberShots becomes 1, avoiding a division by zero.
		if(numberShots != 0){
			angleShot = 2*Mathf.PI / numberShots;
		}else{
			angleShot = 0;
			numberShots = 1;
		}
		
		// Per-step spin vectors about z for each wheel, scaled later by the move curve.
		smallWheelVector = smallWheelRotation * Vector3.forward;
		mediumWheelVector = mediumWheelRotation * Vector3.forward;
		bigWheelVector = bigWheelRotation * Vector3.forward;
		// Pattern 0 is the only one used before the first hit.
		rand = 0;
	}
	
	/// <summary>
	/// Calls getNextNode, so each call makes a fresh random pick; null when no neighbour is
	/// available.
	/// </summary>
	public Transform getTransformNextNode(){
		NodoRotaia nextNode = getNextNode();
		
		if(nextNode != null){
			return position_nodes[nextNode.getID()];
		}
		return null;
	}
	
	/// <summary>
	/// Keeps only neighbours that report themselves available and picks one uniformly at random;
	/// returns null when none are.
	/// </summary>
	public NodoRotaia getNextNode()
	{
		directions.Clear();
		
		int[] directions_ingoing = actual_node.getDirections();
		
		for(i = 0; i < directions_ingoing.Length; i++){
			if( nodes[directions_ingoing[i]].isAvailable() ){
				directions.Add(directions_ingoing[i]);
			}
		}
		
		NodoRotaia returnNode = null;
		
		if(directions.Count > 0){
			int random = Random.Range(0, directions.Count);
			returnNode = nodes[ directions[random] ];
		}
		
		return returnNode;
	}
	
	public Transform getTransformNodeAlongDirection(Vector3 dir)
	{
		NodoRotaia node = getNodeAlongDirection(dir);
		
		if(node != null){
			return position_nodes[node.getID()];
		}
	
		return null;
	}
	
	/// <summary>
	/// Picks the neighbour along the dominant axis of dir, a tie going to y; positive y steps to
	/// index - size. On node 5 with size 4, dir (3, 1) gives node 6 and (0, -2) gives node 9; at a
	/// border it returns null.
	/// </summary>
	public NodoRotaia getNodeAlongDirection(Vector3 dir)
	{
		index = actual_node.getID();

		if( Mathf.Abs(dir.x) > Mathf.Abs(dir.y) ){//against x axis
			if(dir.x > 0 ){ //Right Side
				if( (index % size) != 3 ){//if not on right border
					return nodes[index + 1];
				}
			}
			else{ //Left Side
				if( (index % size) != 0 ){
					return nodes[index - 1];
				}
			}
		}else{//against y axis
			if(dir.y > 0 ){ //Up Side
				if( (index / size) > 0 ){
					return nodes[index - size];
				}
			}
			else{ //Down Side
				if( (index / size) < 3 ){
					return nodes[index + size];
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Acts only while the boss waits; the direction from player to boss picks forced_node, so the
	/// boss is driven away from the player. At a border the hit effect still plays but the boss
	/// stays in Wait.
	/// </summary>
	public void TurboHit(){
		if(bossStatus == Status.Wait){
			
			this.preShot.Stop();
			this.preShot2.Stop();
			
			collisionDirection = thisTransform.position - playerTransform.position;
			
			forced_node = getNodeAlongDirection(collisionDirection);
			
			this.quatCollision = Quaternion.LookRotation(collisionDirection, Vector3.forward);
			
			PoolManager.Pools["RotaiaPoolManager"].Spawn(bossHit, thisTransform.position, quatCollision);
			
			if(forced_node != null){
				goTo_node = new Vector3(forced_node.transform.position.x, forced_node.transform.position.y, thisTransform.position.z);
				startTimer = 0f;
				
				// An interrupted attack shortens the next pre-attack to timeInterrupted; Wait
				// restores it from timeStored after that attack ends.
				if(attack){
					timePreAttack = timeInterrupted;
					attack = false;
				}
				
				old_transform = actual_node.transform;
				start_node = new Vector3(old_transform.position.x, old_transform.position.y, thisTransform.position.z);
				moveSound.Play();
				bossStatus = Status.ForceMove;
			}
		}
	}
	
	/// <summary>
	/// Each frame turns the turret by dumpingRotation of the signed angle to the player, with the
	/// player flattened to the turret's depth: a 40 degree gap with 0.1 turns 4 degrees. The cross
	/// product's z gives the sign; aiming stops once damCount reaches 3.
	/// </summary>
	public void TurretAim()
	{
		if(damCount < 3){
			playerPosition = playerTransform.position;
			playerPosition.z = turret.position.z;
			
			targetAngle = Vector3.Angle(turret.TransformVector(Vector3.forward), playerPosition - turret.position);  
			if (Vector3.Cross(turret.TransformVector(Vector3.forward), playerPosition - turret.position).z < 0) {
				targetAngle = -targetAngle;
			}
			direction = Quaternion.Euler(targetAngle * dumpingRotation * Vector3.forward) * turret.rotation;
			
			turret.rotation = direction;
		}
	}
	
	/// <summary>
	/// Moving toward smaller x or y spins small and big wheels one way and the medium the other;
	/// the other direction reverses all three. Spin per step follows curveBigWheel at the move's
	/// progress, startTimer / moveTime.
	/// </summary>
	public void SetWheelsRotation(float x_old, float x_new, float y_old, float y_new, float deltaTime, float moveTime){
		if(x_old > x_new || y_old > y_new){
			firstWheelsOrientation = 1;
			secondWheelsOrientation = -1;
			thirdWheelsOrientation = 1;
		}else{
			firstWheelsOrientation = -1;
			secondWheelsOrientation = 1;
			thirdWheelsOrientation = -1;	
		}
		
		smallWheelTransform.Rotate(smallWheelVector * curveBigWheel.Evaluate(startTimer/moveTime) * firstWheelsOrientation);
		mediumWheelTransform.Rotate(mediumWheelVector * curveBigWheel.Evaluate(startTimer/moveTime) * secondWheelsOrientation);
		bigWheelTransform.Rotate(bigWheelVector * curveBigWheel.Evaluate(startTimer/moveTime) * thirdWheelsOrientation); 
	}
	
	/// <summary>
	/// Burst of damage shots from the boss's position and facing, used on every counted hit
	/// including the fatal one.
	/// </summary>
	public void EmitDamage()
	{
		PoolManager.Pools["RotaiaPoolManager"].Spawn(fourthShot, thisTransform.position, thisTransform.rotation);
		PoolManager.Pools["RotaiaPoolManager"].Spawn(waveShot, thisTransform.position, thisTransform.rotation);
	}
	
	/// <summary>
	/// Eight flowers at the boss's x and y at depth 0, each taking the rotation of one spawn
	/// transform.
	/// </summary>
	public void SpawnFlowers()
	{
		pos.x = thisTransform.position.x;
		pos.y = thisTransform.position.y;
		pos.z = 0f;
		
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, pos, flowerSpawn1.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, pos, flowerSpawn2.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, pos, flowerSpawn3.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, pos, flowerSpawn4.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, pos, flowerSpawn5.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, pos, flowerSpawn6.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, pos, flowerSpawn7.rotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, pos, flowerSpawn8.rotation);
	}
	
	/// <summary>
	/// Sparks show only during a push; SetStart and the end of ForceMove turn them off.
	/// </summary>
	private void StartSpark(){
		spark1.gameObject.SetActive(true);
		spark2.gameObject.SetActive(true);
		spark3.gameObject.SetActive(true);
		spark4.gameObject.SetActive(true);
	}
	
	private void StopSpark(){
		spark1.gameObject.SetActive(false);
		spark2.gameObject.SetActive(false);
		spark3.gameObject.SetActive(false);
		spark4.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Fades rails from black to defaultColor; railTimer grows 0.1 per second of frame time, so
	/// with railTime 1 full colour comes after 10 s.
	/// </summary>
	private void ActivateRails(){
		lerpedColorRotaia = Color.Lerp(Color.black, defaultColor, Mathf.Lerp(0, railTime, railTimer));
		SetRailsColor();
		railTimer += 0.1f * Time.deltaTime;
	}

	/// <summary>
	/// Same fade as the rails for the eye's second and third materials, scaled by eyeTime.
	/// </summary>
	private void ActivateEye(){
		lerpedColorEye = Color.Lerp(Color.black, defaultColor, Mathf.Lerp(0, eyeTime, eyeTimer));
		turretEye.GetComponent<MeshRenderer>().materials[1].color = lerpedColorEye;
		turretEye.GetComponent<MeshRenderer>().materials[2].color = lerpedColorEye;
		eyeTimer += 0.1f * Time.deltaTime;
	}
	
	/// <summary>
	/// Reverse fade; the Death block zeroes railTimer first so it starts from full colour.
	/// </summary>
	private void DeactivateRails(){
		lerpedColorRotaia = Color.Lerp(defaultColor, Color.black, Mathf.Lerp(0, railTime, railTimer));
		SetRailsColor();
		railTimer += 0.1f * Time.deltaTime;
	}

	private void DeactivateEye(){
		lerpedColorEye = Color.Lerp(defaultColor, Color.black, Mathf.Lerp(0, eyeTime, eyeTimer));
		turretEye.GetComponent<MeshRenderer>().materials[1].color = lerpedColorEye;
		turretEye.GetComponent<MeshRenderer>().materials[2].color = lerpedColorEye;
		eyeTimer += 0.1f * Time.deltaTime;
	}

	private void SetRailsColor(){
		rail1.GetComponent<MeshRenderer>().material.color = lerpedColorRotaia;
		rail2.GetComponent<MeshRenderer>().material.color = lerpedColorRotaia;
		rail3.GetComponent<MeshRenderer>().material.color = lerpedColorRotaia;
		rail4.GetComponent<MeshRenderer>().material.color = lerpedColorRotaia;
		rail5.GetComponent<MeshRenderer>().material.color = lerpedColorRotaia;
		rail6.GetComponent<MeshRenderer>().material.color = lerpedColorRotaia;
		rail7.GetComponent<MeshRenderer>().material.color = lerpedColorRotaia;
		rail8.GetComponent<MeshRenderer>().material.color = lerpedColorRotaia;
	}
	
	/// <summary>
	/// Distance in three dimensions from this component's own transform, not thisTransform.
	/// </summary>
	private float CheckDistance(){
		return Vector3.Distance(playerTransform.position, transform.position);
	}
	
	/// <summary>
	/// Feedback for a hit that doesn't count: effect, sound and a 0.05 s flash, with no change to
	/// damCount; ignored after death.
	/// </summary>
	public void DoDamage(){
		if(!death){
			
			pos.x = thisTransform.position.x;
			pos.y = thisTransform.position.y;
			pos.z = 0f;
			PoolManager.Pools["EssentialParticlePool"].Spawn(noDamageEffect, pos, thisTransform.rotation);
			PoolManager.Pools["EnemySound"].Spawn(noDamageSound, pos, thisTransform.rotation);
			StartCoroutine(NoDamageMesh());
		}
	}
	
	/// <summary>
	/// Swaps body and eye to the no-damage material for 0.05 s, then restores the base materials.
	/// </summary>
	IEnumerator NoDamageMesh() {
		GetComponent<MeshRenderer>().material = noDamageMaterial;
		turretEye.GetComponent<MeshRenderer>().material = noDamageMaterial;
		 
		yield return new WaitForSeconds(0.05f);
		 
		GetComponent<MeshRenderer>().material = baseMaterial;
		turretEye.GetComponent<MeshRenderer>().material = baseTurretMaterial;
	}
	
	/// <summary>
	/// Same 0.05 s flash with the damage material, started on a counted hit.
	/// </summary>
	IEnumerator DamageMesh() {
		GetComponent<MeshRenderer>().material = damageMaterial;
		turretEye.GetComponent<MeshRenderer>().material = damageMaterial;
		 
		yield return new WaitForSeconds(0.05f);
		 
		GetComponent<MeshRenderer>().material = baseMaterial;
		turretEye.GetComponent<MeshRenderer>().material = baseTurretMaterial;
	}
	
	/// <summary>
	/// Disabling the component stops Unity from calling Update and FixedUpdate on it.
	/// </summary>
	private void DisableBoss() {
		this.enabled = false;
	}
}
