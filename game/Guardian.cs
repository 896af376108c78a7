using UnityEngine;

[System.Serializable]
public class Guardian : MonoBehaviour {
	private float zLimit;
	public float vel;											// Velocity that it'll move
	private float rot;											// What angle should rotate after change between OldPos to CurrentPos
	private int live;											// The enemy is alive or not
	public float flyTime;										// Time in between the guardian uses a move FINE
	public Vector3 forceDirection;								// Direction of the move
	public Vector3 forceDirectionNormalized;					// Normalized direction vector
	public float constantSpeed;									// Constant Speed vector

	public float valZ;											// Z value of the target position
	public float valZtemp;										// Same value but for change and controlling later on
	public float variation;										// In order to make surprising moves from normal ones
	public float varx;											// Variation just on X axis
	public float vary;											// Variation just on Y axis
	public float sidestepDistance;								// In order to make the avoidance

	public float distAggro;										// Distance to deactivate itself and go back to roam around
	public float minDistance;									// Current minimun distance to player
	public float rotSpeed;										// Rotation velocity between moves

	public Vector3 relativeForce;								// The position of the beak now ("In relative position of the guardian looking forward where it walks")

	public Transform enemyEye;
	public Transform guardianShoot;
	public Transform[] shootSpawn;
	
	public bool killed;											// the object is killed?

	public ParticleSystem explosionEffect;						// Explosion effect when killed FINE
	public ParticleSystem wreckedParticle;						// Particle effect when the guardian is wrecked FINE
	public ParticleSystem hitParticle;							// Particle effect when I hit it FINE
	public GameObject core;										// The core to desactivate and start explosions FINE

	public Collider2D coll;										// To deactivate the collider FINE

	public float rotVel;											// How quickly the guard will rotate FINE

	public GameObject endCube;									// End Cube for the game == NO NEED UNLESS BOSS FIGHT

	public GameObject teleport;									// Teleport for the game == NO NEED UNLESS BOSS FIGHT

	public Animation anim;										// Animation to activate the Spawning of my bullet FINE
	public AudioSource attackSound;									// Sound to attack
	
	public StateSaver linkToStateSaver;							// When I die, I die deactivated in the future		
	public EnemyScript linktoEnemyScript;

	void Start(){
		// State 1 means it was killed earlier: the wreck is restored without the explosion,
		// endCube is hidden and the teleport is shown.
		if (linkToStateSaver.state == 1) {		//If the variable state megas 1, it's killed.
			killed = true;
			
			core.SetActive(false);				
			wreckedParticle.Play();
			coll.enabled = false;
			
			if (endCube) {						//Just in case, leaf it for other damned souls
				endCube.SetActive(false);
			}
			
			if (teleport) {						//Once again, it's a boss fight
				teleport.SetActive(true);
			}
		}		
	}

	void Activate(){							// Wild looking SendMessage ACTVATE
		// Cancelling first keeps a repeated Activate, e.g. from DeStunned, from stacking duplicate
		// Attack and CheckIfNear loops.
		CancelInvoke();
		anim.Stop();							// In case someone plays the animation and I'm not ready
		InvokeRepeating ("Attack", 0, flyTime);	// The engine of this script
		// CheckIfNear only runs while the enemy heads for its spawn point, once right away and
		// then every 3 seconds.
		if (linktoEnemyScript.targetSpawnPoint){
			InvokeRepeating ("CheckIfNear", 0, 3);				// The other engine
		}
	}

	void Deactivate(){
		// Reset so that the next Activate starts CheckIfNear again.
		linktoEnemyScript.targetSpawnPoint = true;				//This is here to get that state ready if not set from outside
		CancelInvoke();											// Stop the loops	
	}

	void Stunned(){												// Wild looking sendmessage STUNNED
		// Stunning stops both loops, and DeStunned restarts them through Activate.
		Deactivate();
	}
	
	void DeStunned(){											// Wild looking sendmessage DESTUNNED
		Activate();
	}

	void Hit(){													// Wild looking sendmessage it's even one of those clean functions
		hitParticle.Play();
	}

	public void  CheckIfNear  (){									// SENDMESSAGE AI TARGET _loquesea_ like really clean one 
		linktoEnemyScript.ChangeTargetPoint(varx,vary,false);		// Send them (variable of X, variable of Y, I don't want to be attracted so false)	
		var dist = linktoEnemyScript.CheckDistance();				// Check the distance on this script the distance to target
		// Once within distAggro it stops heading to the spawn point and stops checking; only
		// Attack keeps repeating.
		if(dist < distAggro) {										// If I'm very near
			linktoEnemyScript.targetSpawnPoint = false;				// I don't mind the Player, attack or whatever
			CancelInvoke("CheckIfNear");							// I'm not gonna check this one anymore
		}
	}

	public void  Update  (){									// Constantly
		enemyEye.Rotate(Vector3.up * Time.deltaTime * rotVel);	// The beak spins nice
	}											

		void  Attack  (){										// Despite of the name, it just plays the 1 animation that spawns the bullet
		// Attack may still be invoked after death, and this flag keeps the animation from playing.
		if (!killed) {
			anim.Play ();
		}
	}


	/// <summary>
	/// Runs from an animation event, so the animation started in Attack decides when the bullets
	/// appear.
	/// </summary>
	void  DoAttack  (){											// Despite of the name, called on an animation event
		attackSound.Play();
		
		// One bullet per entry in shootSpawn, each with that nozzle's position and rotation; the
		// "GuardianPool" pool must exist.
		for (var i = 0; i < shootSpawn.Length; i++) {			// 2 beaks it has "nozzles" so we have 2 switches to make
			PoolManager.Pools["GuardianPool"].Spawn(
				guardianShoot,									// The bullet
				shootSpawn[i].position,							// At the position
				shootSpawn[i].rotation);						// with that rotation
		}
	}

	void  Killed  (  ){									// Called when it dies
		killed = true;
		
		coll.enabled = false;
		
		explosionEffect.Play();
		core.SetActive(false);
		wreckedParticle.Play();
		
		if (endCube) {											// in case it exists at the moment
			endCube.SendMessage("Activate");					// they tell it to activate
		}
		
		if (teleport) {											// It it exists at the moment
			teleport.SetActive(true);							// It acivates itself
		}
		
		// Saving 1 makes Start restore the wrecked state the next time the scene loads.
		linkToStateSaver.SaveState (1);
		
	}
}
