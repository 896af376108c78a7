/*
 * Runs a lava jet that rises from this object and falls back, timed in physics steps. The tip is
 * the target transform driven by targetRigid. GoUp launches it upward with gravity on, and
 * FixedUpdate parks it back on the base with gravity off once it drops half a unit below. Each
 * step, colliders in a box from the base up to the tip's distance are hurt: the player through
 * PlayerController, player bombs by ExplodeLava, and enemies through EnemyScript. Two line
 * renderers and the tip particle are redrawn between base and tip.
 */
using UnityEngine;
using System;

[Serializable]
public class LavaJet : MonoBehaviour {
	public RaycastHit	hit;
	public LineRenderer	lavaLineLarge;
	public LineRenderer	lavaLineMedium;
	public LineRenderer	lavaLineSmall;
	public ParticleSystem	lavaTipLarge;
	public ParticleSystem	lavaTipSmall;
	public Transform	lavaTip;
	public LayerMask	layerToTest;
	public Vector3	fwd;
	public Vector3	updirection;
	public float	dimensions;
	public float	downTime;
	public float	downTimeProg;
	public float	upTime;
	public float	upTimeProg;
	public bool	startImmediately;
	public float	speed;
	public Transform	target;
	public Transform	top;
	public bool	atTop;
	public bool	atBottom;
	public bool	stayUp;
	public bool	stayDown;
	public Transform	targetTrans;
	public Rigidbody2D	targetRigid;
	public PlayerController	linktoPlayerController;
	public float	playerDamage;
	public bool	playerStun;
	public float	playerStunTime;
	public bool	playerFling;
	public float	playerFlingForce;
	Transform	thisTransform;
	public Transform boxColTransform;
	public BoxCollider2D boxColCollider;
	
	public virtual void Awake () {
		thisTransform = (Transform)(GetComponent (typeof(Transform)));
		lavaLineLarge.SetVertexCount (2);
		lavaLineSmall.SetVertexCount (2);
		lavaLineLarge.SetWidth (dimensions, dimensions);
		// The inner line and the small tip are 1/3.5 of dimensions; for example, dimensions 7
		// gives 2.
		lavaLineSmall.SetWidth (dimensions / 3.5f, dimensions / 3.5f);
		lavaTipLarge.startSize = dimensions;
		lavaTipSmall.startSize = dimensions / 3.5f;
		lavaTipLarge.Play ();
		lavaTipSmall.Play ();
		lavaLineLarge.SetPosition (0, thisTransform.position);
		lavaLineLarge.SetPosition (1, thisTransform.position);
		lavaLineSmall.SetPosition (0, thisTransform.position);
		lavaLineSmall.SetPosition (1, thisTransform.position);
		atBottom = true;
		atTop = false;
		targetRigid.gravityScale = 0;
		downTimeProg = 0;
		upTimeProg = 0;
		// Finds the scene object named "Player" and reads its PlayerController for the damage
		// calls.
		GameObject linktoplayer = GameObject.Find ("Player");
		targetTrans = linktoplayer.transform;
		linktoPlayerController = (PlayerController)targetTrans.GetComponent ("PlayerController");
		// downTime - 1 makes the first rise happen on the next physics step, when downTimeProg
		// reaches downTime.
		if (startImmediately)
			downTimeProg = downTime - 1;
	}
	
	public virtual void FixedUpdate () {
		if (atBottom == true)
		{
			this.downTimeProg += 1;
			// Counts physics steps, so downTime 100 at a 0.02 s fixed step means 2 seconds between
			// landing and the next rise.
			if (downTimeProg == downTime)
			{
				this.atBottom = false;
				this.downTimeProg = 0;
				this.GoUp();
			}
		}
		if (atTop == true)
		{
			this.upTimeProg += 1;
			if (upTimeProg == upTime)
			{
				this.atTop = false;
				this.upTimeProg = 0;
				this.GoDown();
			}
		}
		fwd = thisTransform.TransformDirection (Vector3.up);
		float mag = Vector3.Distance (thisTransform.position, target.position);
		// The box is dimensions wide around the tip's x and runs from the base's y up by the
		// base-to-tip distance. For example, base (0,0), tip (0,5) and dimensions 2 give corners
		// (-1,5) and (1,0).
		Collider2D[] _hits = Physics2D.OverlapAreaAll (new Vector2 (target.position.x - dimensions * 0.5f, thisTransform.position.y + mag), new Vector2 (target.position.x + dimensions * 0.5f, thisTransform.position.y), layerToTest);
		for (int i = 0; i < _hits.Length; i++) {
			if (_hits [i] == null) {
				continue;
			}
			if (_hits [i] != null) {
				Collider2D hit = _hits [i];
				// The player, bombs and enemies all take the same damage, stun and fling settings;
				// enemies also get 5 as the last argument.
				if (hit.tag == "Player")
					linktoPlayerController.DoDamage (playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce);
				else if (hit.tag == "PlayerBomb") {
					hit.SendMessage ("ExplodeLava", SendMessageOptions.DontRequireReceiver);
				} else if (((Collider2D)_hits [i].GetComponent (typeof(Collider2D))).GetComponent (typeof(EnemyScript))) {
					EnemyScript enemyscript = ((EnemyScript)((Collider2D)_hits [i].GetComponent (typeof(Collider2D))).GetComponent (typeof(EnemyScript)));
					enemyscript.DoDamage (playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce, 5);
				}
			}
		}
		// With atBottom false the tip is in flight. Once it is at or below the base's y minus 0.5,
		// it is stopped, put on the base and held with gravity off, which restarts the downTime
		// count.
		if (!(target.position.y > (thisTransform.position.y - .5f)) && atBottom == false) {
			targetRigid.velocity = new Vector2 (0, 0);
			target.position = thisTransform.position;
			atBottom = true;
			targetRigid.gravityScale = 0;
		}
		// The two lines sit at z -10.1 and -10.3, keeping them at separate depths.
		lavaLineLarge.SetPosition (0, new Vector3 (thisTransform.position.x, thisTransform.position.y, -10.1f));
		lavaLineLarge.SetPosition (1, new Vector3 (target.position.x, target.position.y, -10.1f));
		lavaLineSmall.SetPosition (0, new Vector3 (thisTransform.position.x, thisTransform.position.y, -10.3f));
		lavaLineSmall.SetPosition (1, new Vector3 (target.position.x, target.position.y, -10.3f));
		lavaTipLarge.transform.position = new Vector3 (target.position.x, target.position.y, -10.1f);
	}
	
	/// <summary>
	/// Only launches the tip. How high it goes depends on speed against gravity scale 1, and
	/// FixedUpdate handles its return.
	/// </summary>
	public virtual void GoUp () {
		targetRigid.velocity = new Vector2 (0, speed);
		targetRigid.gravityScale = 1;
	}
	
	public virtual void GoDown () {
		
	}
}
