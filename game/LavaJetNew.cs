/*
 * Runs a looping lava geyser in 2D whose height and damage reach grow and shrink over time.
 * OnEnable starts a coroutine chain: IdleDown waits and plays warning effects, GoUp eases the
 * column out, IdleUp holds it, GoDown eases it back, then IdleDown again. Each coroutine starts
 * the next one as it ends, so the cycle keeps repeating. The coroutines and FixedUpdate share
 * `dmgDist`: it sets both the object's z scale and the length of the circle cast that hurts the
 * player, bombs and enemies. OnDisable stops the effects and zeroes `dmgDist`.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LavaJetNew : MonoBehaviour
{
		public float rotSpeed;
		public float scaleSpeed;
		public float dimensions;
		public float dist;
		public float dmgDist;
		public float timeStart;
		public float timeUp;
		public float timeDown;
		public float timeIdleUp;
		public float timeIdleDown;
		public RaycastHit hit;
		public LayerMask layerToTest;
		public Vector3 fwd;
		public Vector3 updirection;
		public Transform fatherObj;
		public Transform targetTrans;
		public Rigidbody2D targetRigid;
		public PlayerController linktoPlayerController;
		public float playerDamage;
		public bool playerStun;
		public float playerStunTime;
		public bool playerFling;
		public float playerFlingForce;
		private Transform thisTransform;
		public ParticleSystem particleIdleDown;
		public ParticleSystem particleShoot;
		public ParticleSystem particleColumn;
		public ParticleSystem particleTop;
		public ParticleSystem particleLavaUnder;
		public Collider2D[] hits;
		/// <summary>
		/// Preallocated buffer for CircleCastNonAlloc, so at most 50 hits are reported per cast.
		/// </summary>
		public RaycastHit2D[] hitsCast;
		public AudioSource lavaSound;
		public string poolName;
		public Transform waveGenerator;

		public virtual void  Start()
		{
				hitsCast = new RaycastHit2D[50];
				thisTransform = (Transform)GetComponent(typeof(Transform));
				GameObject plyr = GameObject.Find("Player");
				targetTrans = plyr.transform;
				linktoPlayerController = (PlayerController)targetTrans.GetComponent("PlayerController");
				fwd = fatherObj.TransformDirection(Vector3.up);
		}

		public virtual void  OnEnable()
		{
				particleLavaUnder.Play();
				particleIdleDown.Stop();
				particleShoot.Stop();
				particleColumn.Stop();
				particleTop.Stop();
				StartCoroutine(IdleDown(timeStart));
		}

		public virtual void  OnDisable()
		{
				particleLavaUnder.Stop();
				particleIdleDown.Stop();
				particleShoot.Stop();
				particleColumn.Stop();
				particleTop.Stop();
				// A zero cast distance shrinks the damage cast to the starting circle only.
				dmgDist = 0;
		}

		public virtual void  FixedUpdate()
		{
				// The cast direction follows the parent's up axis, not this object's own rotation,
				// which spins about z each step.
				fwd = fatherObj.TransformDirection(Vector3.up);
				thisTransform.Rotate(Vector3.forward * Time.deltaTime * rotSpeed);
				// Reach is `dmgDist` times 2.4, so a column at dmgDist 5 damages up to 12 units
				// along `fwd`.
				var hitCount = Physics2D.CircleCastNonAlloc((Vector2) thisTransform.position, dimensions * 0.5f, fwd, hitsCast, dmgDist * 2.4f, layerToTest);

				for (var i = 0; i < hitCount; i++) {
						// Each hit is handled by its first matching case: player tag, then bomb
						// tag, then an EnemyScript component; anything else is ignored.
						if (hitsCast[i].collider.CompareTag("Player"))
								linktoPlayerController.DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce);
						else if (hitsCast[i].collider.CompareTag("PlayerBomb"))
								hitsCast[i].collider.gameObject.SendMessage("ExplodeLava", SendMessageOptions.DontRequireReceiver);
						else if (((EnemyScript)hitsCast[i].collider.GetComponent(typeof(EnemyScript))))
								((EnemyScript)hitsCast[i].collider.GetComponent(typeof(EnemyScript))).DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce, 5);
				}
		}

		/// <summary>
		/// Eases `dmgDist` from half the width up to `dist` over `timeUp` seconds. For example,
		/// timeUp 2 gives rate 0.5, so t reaches 1 after about 2 seconds of frames.
		/// </summary>
		public virtual IEnumerator GoUp()
		{
				lavaSound.Play();
				var t = 0f;
				var rate = 1f / timeUp;
				while (t < 1f) {
						t += Time.deltaTime * rate;
						// SmoothStep clamps t, so the final step lands exactly on `dist` even when
						// t overshoots 1.
						dmgDist = Mathf.SmoothStep(dimensions * 0.5f, dist, t);
						transform.localScale = new Vector3(dimensions, dimensions, dmgDist);
						// Leaving the loop at t >= 1 skips one more idle frame before the top
						// effect appears.
						if (t >= 1f) {
								break;
						}
						yield return  null;
				}

				// The top particle is moved to the column's tip height, measured as 2.5 times
				// `dmgDist` above the base.
				var topLocation = thisTransform.position.y + dmgDist * 2.5f;
				var topLoc = particleTop.transform.position;
				topLoc.y = topLocation;
				particleTop.transform.position = topLoc;
				particleTop.Play();
				StartCoroutine(IdleUp());
		}

		/// <summary>
		/// Mirror of GoUp: eases `dmgDist` from `dist` back to half the width over `timeDown`
		/// seconds, then hands control to IdleDown.
		/// </summary>
		public virtual IEnumerator GoDown()
		{
				var t = 0f;
				var rate = 1f / timeDown;
				while (t < 1f) {
						t += Time.deltaTime * rate;
						dmgDist = Mathf.SmoothStep(dist, dimensions * 0.5f, t);
						transform.localScale = new Vector3(dimensions, dimensions, dmgDist);
						if (t >= 1f) {
								break;
						}
						yield return  null;
				}
				StartCoroutine(IdleDown(timeIdleDown));
		}

		public virtual IEnumerator IdleUp()
		{
				yield return  new WaitForSeconds(timeIdleUp);
				StartCoroutine(GoDown());
		}

		/// <summary>
		/// Waits `t` seconds in total; `particleIdleDown` plays only during the final second as a
		/// warning. For example, timeStart 3 gives 2 quiet seconds and then 1 second of warning.
		/// </summary>
		public virtual IEnumerator IdleDown(float t)
		{
				particleColumn.Stop();
				yield return  new WaitForSeconds(t - 1f);
				particleIdleDown.Play();
				yield return  new WaitForSeconds(1f);
				// A wave effect is spawned from the shared particle pool at the base just as the
				// column fires.
				PoolManager.Pools["EssentialParticlePool"].Spawn(waveGenerator, thisTransform.position, Quaternion.identity);
				particleColumn.Play();
				particleShoot.Play();
				particleIdleDown.Stop();
				StartCoroutine(GoUp());
		}

		public virtual void  Main()
		{
		}
}
