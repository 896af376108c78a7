/*
 * Drives a lava column in 3D that launches a separate target Rigidbody upward from this object. It
 * damages the player along the column between emitter and target, and draws the column with two
 * line renderers and a tip particle. Awake sizes the visuals from `dimensions`, parks the target
 * with gravity off and finds the player. FixedUpdate counts physics steps before launch,
 * sphere-casts the column and catches the target when it falls back. LateUpdate then redraws the
 * lines between the emitter and wherever the target has moved.
 */
using UnityEngine;

[System.Serializable]
public class LavaJet1 : MonoBehaviour
{
		public RaycastHit hit;
		public LineRenderer lavaLineLarge;
		public LineRenderer lavaLineMedium;
		public LineRenderer lavaLineSmall;
		public ParticleSystem lavaTipLarge;
		public ParticleSystem lavaTipSmall;
		/// <summary>
		/// Sphere cast only reports colliders on these layers, so every reported hit is treated as
		/// a player hit.
		/// </summary>
		public LayerMask layerToTest;
		public Vector3 fwd;
		public Vector3 updirection;
		public float dimensions;
		/// <summary>
		/// Counted in physics steps, not seconds, since FixedUpdate adds 1 per step.
		/// </summary>
		public float downTime;
		public float downTimeProg;
		public float upTime;
		public float upTimeProg;
		public bool startImmediately;
		public float speed;
		public Transform target;
		public Transform top;
		public bool atTop;
		public bool atBottom;
		public bool stayUp;
		public bool stayDown;
		public Transform targetTrans;
		public PlayerController linktoPlayerController;
		public float playerDamage;
		public bool playerStun;
		public float playerStunTime;
		public bool playerFling;
		public float playerFlingForce;
		private Transform thisTransform;

		public virtual void  Awake()
		{
				thisTransform = (Transform)GetComponent(typeof(Transform));
				// Both lines keep exactly two vertices: index 0 at the emitter and index 1 at the
				// target.
				lavaLineLarge.SetVertexCount(2);
				lavaLineSmall.SetVertexCount(2);
				lavaLineLarge.SetWidth(dimensions, dimensions);
				// The inner line and the small tip are sized from `dimensions`; for dimensions 7
				// the small line is 2 wide and the small tip starts at 4.9.
				lavaLineSmall.SetWidth(dimensions / 3.5f, dimensions / 3.5f);
				lavaTipLarge.startSize = dimensions;
				lavaTipSmall.startSize = dimensions - 2.1f;
				lavaTipLarge.Play();
				lavaTipSmall.Play();
				lavaLineLarge.SetPosition(0, thisTransform.position);
				lavaLineLarge.SetPosition(1, thisTransform.position);
				lavaLineSmall.SetPosition(0, thisTransform.position);
				lavaLineSmall.SetPosition(1, thisTransform.position);
				atBottom = true;
				atTop = false;
				((Rigidbody)target.GetComponent(typeof(Rigidbody))).useGravity = false;
				downTimeProg = 0;
				upTimeProg = 0;
				GameObject plyr = GameObject.Find("Player");
				targetTrans = plyr.transform;
				linktoPlayerController = (PlayerController)targetTrans.GetComponent("PlayerController");

				// Starting one step short of `downTime` makes the first FixedUpdate reach the
				// launch count, e.g. downTime 50 gives progress 49, then 50 on the first step.
				if (startImmediately)
						downTimeProg = downTime - 1;
		}

		public virtual void  FixedUpdate()
		{
				if (atBottom) {
						downTimeProg += 1;
						// Exact equality works because progress rises by whole steps from 0; a
						// non-integer `downTime` is never matched.
						if (downTimeProg == downTime) {
								atBottom = false;
								downTimeProg = 0;
								GoUp();
						}
				}
				if (atTop) {
						upTimeProg += 1;
						if (upTimeProg == upTime) {
								atTop = false;
								upTimeProg = 0;
								GoDown();
						}
				}
				fwd = thisTransform.TransformDirection(Vector3.up);

				var dist = Vector3.Distance(thisTransform.position, target.position);
				// The cast starts on the fixed depth plane z = -9, with radius half the column
				// width, along the emitter's up axis, and reaches exactly as far as the target
				// currently is.
				var hits = Physics.SphereCastAll(new Vector3(thisTransform.position.x, thisTransform.position.y, -9), dimensions / 2, fwd, dist, layerToTest);

				for (var i = 0; i < hits.Length; i++) {
						var hit = hits[i];
						if (hits == null)
								continue;

						if (hits != null) {
								// Damage is applied at each hit's contact point, so a stun or
								// fling is taken from there.
								linktoPlayerController.DoDamage(playerDamage, hit.point, playerStun, playerStunTime, playerFling, playerFlingForce);
						}
				}
				// Once the falling target drops more than 0.5 below the emitter after a launch, it
				// is stopped, snapped back to the emitter and frozen again, which restarts the
				// countdown above.
				if (!(target.position.y > thisTransform.position.y - 0.5f) && !atBottom) {
						((Rigidbody)target.GetComponent(typeof(Rigidbody))).velocity = new Vector3(0, 0, 0);
						target.position = thisTransform.position;
						atBottom = true;
						((Rigidbody)target.GetComponent(typeof(Rigidbody))).useGravity = false;
				}

		}

		/// <summary>
		/// Gives the target an instant upward velocity of `speed` and turns gravity on, so the
		/// target rises, slows and falls on its own.
		/// </summary>
		public virtual void  GoUp()
		{
				((Rigidbody)target.GetComponent(typeof(Rigidbody))).velocity = new Vector3(0, speed, 0);
				((Rigidbody)target.GetComponent(typeof(Rigidbody))).useGravity = true;
		}

		public virtual void  GoDown()
		{
		}

		/// <summary>
		/// Runs after physics has moved the target, so the lines and tip match this frame's target
		/// position; the two lines use different depths so they are not drawn at the same z.
		/// </summary>
		public virtual void  LateUpdate()
		{
				lavaLineLarge.SetPosition(0, new Vector3(thisTransform.position.x, thisTransform.position.y, -10.1f));
				lavaLineLarge.SetPosition(1, new Vector3(target.position.x, target.position.y, -10.1f));
				lavaLineSmall.SetPosition(0, new Vector3(thisTransform.position.x, thisTransform.position.y, -10.3f));
				lavaLineSmall.SetPosition(1, new Vector3(target.position.x, target.position.y, -10.3f));
				lavaTipLarge.transform.position = new Vector3(target.position.x, target.position.y, -10.1f);
		}

		public virtual void  Main()
		{
		}

}
