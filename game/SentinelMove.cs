/*
 * Drives a stationary enemy that wakes when the player comes within range or when it is hit, fires
 * two ropes up and down to the nearest surfaces, and then runs a self-repeating attack loop. Start
 * polls the distance once a second; Activate turns the mesh toward the target, stops that poll,
 * launches CreateRope and schedules the first Shot. Shot checks line of sight and starts FlyAround
 * or ShotRepulse, and each of those coroutines ends by calling Shot again, which keeps the loop
 * going. FixedUpdate bobs the target point while idle and, once the ropes are out, redraws them
 * and keeps a box collider lying along each rope. Killed retracts the ropes and destroys the root
 * object.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class SentinelMove : MonoBehaviour
{
    /// <summary>
    /// Name of the PoolManager pool that projectiles and shot particles are spawned from; the
    /// missile sound comes from "PlayerPool" instead.
    /// </summary>
    public string pool;
    public GameObject sentinelRoot;
    float zLimit;
    public float vel;
    float rot;
    int live;
    public float flyTime;
    public float shotTime;

    public Vector3 forceDirection;
    public Vector3 forceDirectionNormalized;
    public float constantSpeed;
    public Animation batAnimation;

    public float varx;
    public float vary;
    public float sidestepDistance;

    public Transform sentinelMesh;
    public Transform sentinelMeshRot;
    /// <summary>
    /// X position recorded in CreateRope; Move always places targetPos on this vertical line.
    /// </summary>
    public float xPositionZero;
    public LayerMask layerToTest;
    public bool isActive;
    /// <summary>
    /// Step counter for Shot, moving between 0 and 3 and deciding which attack comes next.
    /// </summary>
    public int attackSequence;

    public Transform projectile;
    public Transform projectileHome;
    public Transform spitSound;
    public ParticleSystem repulseParticle;
    public ParticleSystem repulseParticleLaunch;
    public ParticleSystem spawnShotParticle;
    public AudioSource ropeSound;
    public Transform missileSound;
    public AudioSource chargeShotSound;
    public Transform[] spawnHome;
    public Transform spawnRepulseTransform;
    public LineRenderer targetLine;
    public LineRenderer laserLine;

    public LineRenderer ropeOne;
    public LineRenderer ropeTwo;
    public Transform startRopeOne;
    public Transform startRopeTwo;
    /// <summary>
    /// World point struck by the upward rope raycast; left unchanged if nothing is hit within 200
    /// units.
    /// </summary>
    public Vector3 endRopeOne;
    public Vector3 endRopeTwo;
    /// <summary>
    /// Set only after the extend animation ends and cleared first thing in CancelRope, so
    /// FixedUpdate never fights those animations over the line positions.
    /// </summary>
    public bool ropeOn;
    public Transform jointUp;
    public Transform jointDown;
    /// <summary>
    /// Set before the ropes visibly extend, so the colliders already span the full rope length
    /// during the animation.
    /// </summary>
    public bool ropeColliderOn;
    public Transform colliderOne;
    public Transform colliderTwo;
    public BoxCollider2D colliderOneColl;
    public BoxCollider2D colliderTwoColl;
    /// <summary>
    /// Start minus end of each rope, fed to Atan2 in FixedUpdate to angle the colliders.
    /// </summary>
    public double xDiffOne;
    public double yDiffOne;
    public double xDiffTwo;
    public double yDiffTwo;

    public Transform targetPos;
    public AnimationCurve targetOscilla;
    public LayerMask ropeLayerToTest;
    public EnemyScript linktoEnemyScript;
    public Transform endRopeOneObj;
    public Transform endRopeTwoObj;
    public Renderer endRopeOneObjRend;
    public Renderer endRopeTwoObjRend;
    public ParticleSystem sparkUpParticles;
    public ParticleSystem sparkDownParticles;
    /// <summary>
    /// Two-slot buffer reused by the Shot linecast.
    /// </summary>
    public RaycastHit2D[] hits;
    /// <summary>
    /// Texture repeats per world unit of rope length.
    /// </summary>
    public float tilingVal;
    public SpringJoint2D springJoint;
    public Transform sentinelCore;
    public float rotationSpeed;
    public Transform shotTemp;
    public ParticleSystem eyeParticle;
    public ParticleSystem levitationParticle;
    public ParticleSystem shotRopeParticle;
    public ParticleSystem ropeParticleUp;
    public ParticleSystem ropeParticleDown;
    public ParticleSystem killedParticles;
    public Rigidbody2D thisRigidbody;

    public virtual void Start()
    {
        // Shot writes into this buffer, so it must exist before the first Shot, which Activate
        // schedules three seconds later.
        hits = new RaycastHit2D[2];
        // Runs immediately and then every second until CancelInvoke in Activate or Deactivate
        // stops it.
        InvokeRepeating("CheckIfNear", 0, 1);
        
    }

    public virtual void Activate()
    {
        CheckRotation();
        // Cancels the CheckIfNear poll and any pending Shot retry before the new Shot is
        // scheduled, so only one attack loop starts.
        CancelInvoke();
        // The three-second delay leaves time for the 0.2-second rope extension to finish.
        Invoke("Shot", 3);
        StartCoroutine(CreateRope());
        isActive = true;
    }

    public virtual void Deactivate()
    {
        // Only pending Invoke calls are cancelled; coroutines already running keep going.
        CancelInvoke();
    }

    public virtual void CheckIfNear()
    {
        float distance = linktoEnemyScript.CheckDistance();
        // Activation happens at a distance under 20 units; isActive prevents a second activation.
        if (distance < 20 && !isActive)
                Activate();

    }

    public virtual void FixedUpdate()
    {
        if (!isActive)
        {
            // The curve is sampled at absolute time, replacing only y each physics step so
            // targetPos bobs while idle.
            float yValPos = targetOscilla.Evaluate(Time.time);
            Vector3 newPos = targetPos.localPosition;
            newPos.y = yValPos;
            targetPos.localPosition = newPos;
        }

        if (ropeOn)
        {
            // Spin follows vertical speed: with velocity.y 2, rotationSpeed 10 and a 0.02 s step
            // the core turns 0.4 degrees that step.
            sentinelCore.Rotate((Vector3.right) * Time.deltaTime * thisRigidbody.velocity.y * rotationSpeed);
            
            ropeOne.SetPosition(0, startRopeOne.position);
            ropeOne.SetPosition(1, endRopeOne);
            ropeTwo.SetPosition(0, startRopeTwo.position);
            ropeTwo.SetPosition(1, endRopeTwo);

            // Tiling scales with rope length so the texture repeats instead of stretching; an
            // 8-unit rope with tilingVal 0.5 gets 4 repeats.
            float distOne = Vector3.Distance(startRopeOne.position, endRopeOne)*tilingVal;

            Vector2 tiling = ropeOne.material.mainTextureScale;
            
            tiling.x = distOne;
            ropeOne.material.mainTextureScale = tiling;

            float distTwo = Vector3.Distance(startRopeTwo.position, endRopeTwo)*tilingVal;
            Vector2 tilingTwo = ropeTwo.material.mainTextureScale;

            tilingTwo.x = distTwo;
            ropeTwo.material.mainTextureScale = tilingTwo;

            endRopeOneObj.position = endRopeOne;
            endRopeTwoObj.position = endRopeTwo;

            // Both end renderers are switched on together, so checking one is enough.
            if(!endRopeOneObjRend.enabled)
            {
                endRopeOneObjRend.enabled = true;
                endRopeTwoObjRend.enabled = true;
            }

        }

        if (ropeColliderOn)
        {
            // Each collider sits at the midpoint of its rope.
            colliderOne.position = (startRopeOne.position + .5f * (endRopeOne - startRopeOne.position));
            colliderTwo.position = (startRopeTwo.position + .5f * (endRopeTwo - startRopeTwo.position));

            xDiffOne = startRopeOne.position.x - endRopeOne.x; //Rope difference.
            yDiffOne = startRopeOne.position.y - endRopeOne.y;
            xDiffTwo = startRopeTwo.position.x - endRopeTwo.x; //Rope difference.
            yDiffTwo = startRopeTwo.position.y - endRopeTwo.y;

            // Atan2(xDiff, yDiff) measures the rope's angle from vertical; negating it makes the
            // collider's y axis lie along the rope. For start (0,0) and end (5,5), Atan2(-5,-5) is
            // -135 degrees, giving a z rotation of 135.
            Vector3 curRotOne = new Vector3(0, 0, -Mathf.Atan2((float)xDiffOne, (float)yDiffOne) * Mathf.Rad2Deg); //Get that rotation.
            Quaternion rotOne = colliderOne.rotation;
            rotOne.eulerAngles = curRotOne;
            colliderOne.rotation = rotOne;

            Vector3 curRotTwo = new Vector3(0, 0, -Mathf.Atan2((float)xDiffTwo, (float)yDiffTwo) * Mathf.Rad2Deg); //Get that rotation.
            Quaternion rotTwo = colliderTwo.rotation;
            rotTwo.eulerAngles = curRotTwo;
            colliderTwo.rotation = rotTwo;

            // A 0.7-wide box as tall as the rope, centred at the midpoint, spans from start to
            // end.
            colliderOneColl.size = new Vector2(0.7f, Vector3.Distance(startRopeOne.position, endRopeOne));
            colliderTwoColl.size = new Vector2(0.7f, Vector3.Distance(startRopeTwo.position, endRopeTwo));
        }
    }


    public virtual void Move(float startPos, float endPos, float time)
    {
        // Only endPos is used, clamped to stay 5 units inside the rope anchors; with anchors at y
        // 0 and 20, an endPos of 18 becomes 15.
        targetPos.position = new Vector3(xPositionZero, Mathf.Clamp(endPos, endRopeTwo.y + 5, endRopeOne.y - 5), 0);



    }


    public virtual void Fly()
    {
        // The integer overload excludes the upper bound, so this yields 0 or 1.
        int randomFly = UnityEngine.Random.Range(0, 2);

        if (randomFly == 0)
        {
            // Any height between the anchors; Move then clamps it away from them.
            float randomFlyPos = UnityEngine.Random.Range(endRopeTwo.y, endRopeOne.y);
            Move(linktoEnemyScript.thisTransform.position.y, randomFlyPos, .5f); //ANYWHERE.


        }

        if (randomFly == 1)
        {
            //Under player.
            Move(linktoEnemyScript.thisTransform.position.y, linktoEnemyScript.playerTrans.position.y, .5f);
            
        }



    }

    public virtual void Shot()
    {
        // Slot 0 is cleared so a hit left from the previous call is not mistaken for a new one
        // when the linecast finds nothing.
        hits[0] = new RaycastHit2D();
        Physics2D.LinecastNonAlloc(linktoEnemyScript.thisTransform.position, linktoEnemyScript.playerTrans.position, hits, layerToTest);

        // Random value 0, 1 or 2.
        int shootWhat = UnityEngine.Random.Range(0, 3);

        // Attacks only when the first hit on layerToTest is the player; otherwise Shot retries
        // after one second. At steps 0 or 1 a roll of 1 fires ShotRepulse and resets, and any
        // other roll flies and advances. Step 2 always fires, resetting on 0 and otherwise
        // advancing to 3. Step 3 fires and resets.
        if (hits[0] && hits[0].collider.CompareTag("Player"))
        {
            if (attackSequence <= 1)
            {
                if (shootWhat == 0)
                {
                    StartCoroutine(FlyAround());
                    attackSequence += 1;
                }

                else if (shootWhat == 1)
                {
                    StartCoroutine(ShotRepulse());
                    attackSequence = 0;
                }
                else
                {
                    StartCoroutine(FlyAround());
                    attackSequence += 1;
                }
            }
            
            else if (attackSequence == 2)
            {
                if (shootWhat == 0)
                {
                    StartCoroutine(ShotRepulse());
                    attackSequence = 0;
                }

                else if (shootWhat == 1)
                {
                    StartCoroutine(ShotRepulse());
                    attackSequence += 1;
                }
                else
                {
                    StartCoroutine(ShotRepulse());
                    attackSequence += 1;
                }

            }

            else if (attackSequence == 3)
            {
                StartCoroutine(ShotRepulse());
                attackSequence = 0;
            }


        }
        else
            Invoke("Shot", 1);


    }

    /// <summary>
    /// Moves, waits two seconds, then re-enters Shot.
    /// </summary>
    public virtual IEnumerator FlyAround()
    {
        Fly();
        yield return new WaitForSeconds(2);
        Shot();

    }

    /// <summary>
    /// Shot is called again three seconds after the volley starts, without waiting for the volley
    /// to finish.
    /// </summary>
    public virtual IEnumerator ShotNormal()
    {
        StartCoroutine(ShotHoming());
        yield return new WaitForSeconds(3);
        Shot();
    }

    public virtual IEnumerator ShotHoming()
    {



        // Every spawn point gets a flash at z -5 and a homing projectile, 0.7 s apart, so three
        // points take 2.1 s.
        for (int i = 0; i < spawnHome.Length; i++)
        {
            PoolManager.Pools[pool].Spawn(spawnShotParticle, new Vector3(spawnHome[i].position.x, spawnHome[i].position.y, -5), Quaternion.identity);
            PoolManager.Pools[pool].Spawn(projectileHome, spawnHome[i].position, Quaternion.identity);
            yield return new WaitForSeconds(.7f);
        }

    }

    /// <summary>
    /// Two volleys overlap, the second starting one second after the first while the sentinel
    /// moves.
    /// </summary>
    public virtual IEnumerator ShotHomingMove()
    {
        StartCoroutine(ShotHoming());
        Fly();
        yield return new WaitForSeconds(1);
        StartCoroutine(ShotHoming());
        yield return new WaitForSeconds(3);
        Shot();



    }

    /// <summary>
    /// Charges for 1.5 s, shows the charge effects for another 1.5 s, fires, then waits 3 s before
    /// the next Shot, six seconds in all.
    /// </summary>
    public virtual IEnumerator ShotRepulse()
    {
        yield return new WaitForSeconds(1.5f);
        chargeShotSound.Play();
        repulseParticle.Play();
        yield return new WaitForSeconds(1.5f);
        PoolManager.Pools["PlayerPool"].Spawn(missileSound, linktoEnemyScript.thisTransform.position, Quaternion.identity);

        // The missile faces the direction from CheckDirection; shotTemp keeps the most recent
        // missile.
        shotTemp = PoolManager.Pools[pool].Spawn(projectile, spawnRepulseTransform.position, Quaternion.LookRotation(linktoEnemyScript.CheckDirection()));
        ((SentinelMissileBehaviour)shotTemp.gameObject.GetComponent(typeof(SentinelMissileBehaviour))).AssignOrigin(linktoEnemyScript.thisTransform);
        repulseParticleLaunch.Play();
        yield return new WaitForSeconds(3);
        Shot();


    }


    /// <summary>
    /// Runs three phases: about 2 s aiming with the direction re-read every frame, 1 s with the aim
    /// locked, then roughly 0.1 s of firing. Both lines are collapsed to the origin at the end.
    /// </summary>
    public virtual IEnumerator LaserShot()
    {
        Vector3 fwd = linktoEnemyScript.CheckDirection();
        RaycastHit hit = new RaycastHit();
        // This local array takes the place of the hits field inside this method.
        RaycastHit[] hits = null;
        float i = 0;
        float rate = 0.5f;

        while (i < 1.0)
        {
            i += Time.deltaTime * rate;
            fwd = linktoEnemyScript.CheckDirection();

            if (Physics.Raycast(linktoEnemyScript.thisTransform.position, fwd, out hit, 200, ropeLayerToTest))
            {
                targetLine.SetPosition(0, new Vector3(linktoEnemyScript.thisTransform.position.x, linktoEnemyScript.thisTransform.position.y, -2));
                targetLine.SetPosition(1, new Vector3(hit.point.x, hit.point.y, -2));
            }

            // The loop yields only while i is below 1, so the final update happens in the same
            // frame that ends the phase.
            if (i < 1)
                yield return null;
        }

        i = 0;
        rate = 1;

        // fwd is no longer updated here, so the aim stays locked while the target line keeps
        // following the sentinel.
        while (i < 1.0)
        {
            i += Time.deltaTime * rate;
            if (Physics.Raycast(linktoEnemyScript.thisTransform.position, fwd, out hit, 200, ropeLayerToTest))
            {
                targetLine.SetPosition(0, new Vector3(linktoEnemyScript.thisTransform.position.x, linktoEnemyScript.thisTransform.position.y, -2));
                targetLine.SetPosition(1, new Vector3(hit.point.x, hit.point.y, -2));
            }

            if (i < 1)
                yield return null;
        }

        i = 0;
        rate = 10f;

        // The beam end is fixed at the last point the locked ray struck.
        Vector3 endPos = new Vector3(hit.point.x, hit.point.y, 0);

        laserLine.SetPosition(0, new Vector3(linktoEnemyScript.thisTransform.position.x, linktoEnemyScript.thisTransform.position.y, 0));
        laserLine.SetPosition(1, new Vector3(hit.point.x, hit.point.y, 0));

        while (i < 1.0)
        {
            i += Time.deltaTime * rate;
            targetLine.SetPosition(0, new Vector3(linktoEnemyScript.thisTransform.position.x, linktoEnemyScript.thisTransform.position.y, 0));
            targetLine.SetPosition(1, endPos);

            laserLine.SetPosition(0, new Vector3(linktoEnemyScript.thisTransform.position.x, linktoEnemyScript.thisTransform.position.y, 0));
            laserLine.SetPosition(1, endPos);


            // Sphere cast of radius 1 along the locked direction for 200 units, repeated every
            // frame of the firing phase; at 60 fps with rate 10 that is about six frames of
            // damage.
            hits = Physics.SphereCastAll(new Vector3(linktoEnemyScript.thisTransform.position.x, linktoEnemyScript.thisTransform.position.y, 0), 1, fwd, 200, layerToTest);

            for (int i2 = 0; i2 < hits.Length; i2++)
            {
                if (hits == null)
                {
                    continue;
                }
                if (hits != null)
                {
                    hit = hits[i2];
                    linktoEnemyScript.linktoPlayerController.DoDamage(1f, hit.point, true, 1f, true, 500);
                }
            }

            if (i < 1)
                yield return null;
        }


        // Zeroing both ends of each line hides them.
        targetLine.SetPosition(0, new Vector3(0, 0, 0));
        targetLine.SetPosition(1, new Vector3(0, 0, 0));
        laserLine.SetPosition(0, new Vector3(0, 0, 0));
        laserLine.SetPosition(1, new Vector3(0, 0, 0));



    }

    /// <summary>
    /// Casts one rope 200 units up and one down on ropeLayerToTest, then eases their ends out over
    /// 0.2 s with Sinerp before turning on the effects and ropeOn.
    /// </summary>
    public virtual IEnumerator CreateRope()
    {
        ropeSound.Play();
        shotRopeParticle.Play();
        levitationParticle.Stop();

        RaycastHit2D hit = new RaycastHit2D();

        // Records the x position that Move keeps the sentinel on.
        xPositionZero = linktoEnemyScript.thisTransform.position.x;

        //Check if anything is there...
        hit = Physics2D.Raycast(startRopeOne.position, Vector3.up, 200, ropeLayerToTest);
        if (hit.collider != null)
            endRopeOne = hit.point;

        hit = Physics2D.Raycast(startRopeTwo.position, -Vector3.up, 200, ropeLayerToTest);
        if (hit.collider != null)
            endRopeTwo = hit.point;

        ropeColliderOn = true;

        float i = 0;
        float rate = 5f;
        while (i < 1.0)
        {
            i += Time.deltaTime * rate;

            ropeOne.SetPosition(0, startRopeOne.position);
            ropeTwo.SetPosition(0, startRopeTwo.position);

            // z comes from endRopeOne, which takes 0 from the 2D hit point.
            ropeOne.SetPosition(1, new Vector3(Mathfx.Sinerp(startRopeOne.position.x, endRopeOne.x, i), Mathfx.Sinerp(startRopeOne.position.y, endRopeOne.y, i), endRopeOne.z));
            ropeTwo.SetPosition(1, new Vector3(Mathfx.Sinerp(startRopeTwo.position.x, endRopeTwo.x, i), Mathfx.Sinerp(startRopeTwo.position.y, endRopeTwo.y, i), endRopeTwo.z));

            if (i < 1)
                yield return null;
        }

        ropeParticleUp.Play();
        ropeParticleDown.Play();
        sparkUpParticles.Play();
        sparkDownParticles.Play();

        ropeOn = true;

    }

    /// <summary>
    /// Clearing ropeOn first stops FixedUpdate from redrawing the ropes while they retract over 0.2
    /// s.
    /// </summary>
    public virtual IEnumerator CancelRope()
    {
        ropeOn = false;
        float i = 0;
        float rate = 5f;
        while (i < 1.0)
        {
            i += Time.deltaTime * rate;

            ropeOne.SetPosition(0, startRopeOne.position);
            ropeTwo.SetPosition(0, startRopeTwo.position);

            ropeOne.SetPosition(1, new Vector3(Mathfx.Sinerp(endRopeOne.x, startRopeOne.position.x, i), Mathfx.Sinerp(endRopeOne.y, startRopeOne.position.y, i), endRopeOne.z));
            ropeTwo.SetPosition(1, new Vector3(Mathfx.Sinerp(endRopeTwo.x, startRopeTwo.position.x, i), Mathfx.Sinerp(endRopeTwo.y, startRopeTwo.position.y, i), endRopeTwo.z));
            if (i < 1)
                yield return null;
        }
        // Colliders and lines are switched off only after the retraction finishes.
        ropeColliderOn = false;
        ropeOne.enabled = false;
        ropeTwo.enabled = false;


        colliderOneColl.enabled = false;
        colliderTwoColl.enabled = false;


        sparkUpParticles.Stop();
        sparkDownParticles.Stop();


    }

    public virtual void Killed()
    {
        StartCoroutine(CancelRope());
        killedParticles.Play();
        // The half-second delay outlasts the 0.2-second rope retraction.
        Destroy(sentinelRoot, .5f);
    }

    public virtual void Hit()
    {
        // Taking a hit wakes the sentinel even when the player is out of range.
        if (!isActive)
            Activate();
    }

    //CHECK ROTATION

    public virtual void CheckRotation()
    {
        // When both x positions are equal, neither branch runs and the mesh keeps its current
        // facing.
        if (linktoEnemyScript.thisTransform.position.x < linktoEnemyScript.targetTrans.position.x)
        {
            StartCoroutine(Rotate(sentinelMesh.eulerAngles.y, 0, 0.3f));
        }

        else if (linktoEnemyScript.thisTransform.position.x > linktoEnemyScript.targetTrans.position.x)
        {
            StartCoroutine(Rotate(sentinelMesh.eulerAngles.y, 180, 0.3f));
        }
    }

    /// <summary>
    /// With rate = 1/time, a 0.3 s turn advances i by about 3.33 per second; Sinerp eases the y
    /// angle, and x and z are reset to 0.
    /// </summary>
    public virtual IEnumerator Rotate(float startRot, float endRot, float time)
    {
        float i = 0;
        float rate = 1f / time;
        while (i < 1)
        {
            i += Time.deltaTime * rate;
            sentinelMesh.eulerAngles = new Vector3(0, Mathfx.Sinerp(startRot, endRot, i), 0);
            if (i < 1f)
                yield return null;
        }
    }
}
