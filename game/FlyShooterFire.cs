/*
 * Steers an enemy through its EnemyScript in two modes. While targetSpawnPoint is true, it turns
 * toward targetPoint and polls CheckIfNear every three seconds; once the target is within
 * distAggro, it chases targetTrans. FixedUpdate turns batTransform gradually and pushes the shared
 * rigidbody along its heading in x and y, reversing inside minDistance. Attack repeats every
 * flyTime seconds, firing one volley from afar or two volleys half a second apart when close. Each
 * volley spawns one pooled projectile per entry in shootSpawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Runtime.CompilerServices;

[Serializable]
public class FlyShooterFire : MonoBehaviour
{
    private float zLimit;

    public float vel;

    private float rot;
    private int live;
    public float flyTime;
    public Vector3 forceDirection;
    public Vector3 forceDirectionNormalized;
    public float constantSpeed;
    public Animation batAnimation;
    public float valZ;
    public float valZtemp;
    public float variation;
    public float varx;
    public float vary;
    public float sidestepDistance;
    public float distAggro;
    public float minDistance;
    public float rotSpeed;
    public Vector3 relativeForce;
    public Transform enemyEye;
    public Transform shoot;
    public Transform aimTransform;
    public Transform[] shootSpawn;
    public float shootWait;
    public EnemyScript linktoEnemyScript;
    public Transform batTransform;


    public void Awake()
    {
        variation = valZ / minDistance;
    }

	public void Activate ()
    {
        batAnimation.Play();

        this.CancelInvoke();
        // The first Attack comes after a random 1 to 3 seconds, then every flyTime seconds.
        this.InvokeRepeating("Attack", UnityEngine.Random.Range(1.0f, 3.0f), flyTime);

        if (linktoEnemyScript.targetSpawnPoint)
        {
            this.InvokeRepeating("CheckIfNear", 0, 3);
        }
    }

    public void Deactivate ()
    {
        linktoEnemyScript.targetSpawnPoint = true;
        this.CancelInvoke();
    }

    public void Stunned()
    {
        Deactivate();
    }

    public void DeStunned()
    {
        Activate();
    }

    public void OnWaterEnter()
    {
        linktoEnemyScript.thisRigidbody.velocity = new Vector3(0, 0, 0);
        linktoEnemyScript.targetSpawnPoint = true;
        this.InvokeRepeating("CheckIfNear", 3, 3);
    }

    public void CheckIfNear()
    {
        linktoEnemyScript.ChangeTargetPoint(varx, vary, false);

        var distance = linktoEnemyScript.CheckDistance();

        // Any poll with the distance under distAggro switches to chasing, whether or not the enemy
        // is under water.
        if (distance < distAggro )
        {
            linktoEnemyScript.targetSpawnPoint = false;
            this.CancelInvoke("CheckIfNear");
        }
    }

    public void FixedUpdate()
    {
        if (!linktoEnemyScript.targetSpawnPoint)
        {
            if (linktoEnemyScript.CheckDistance() >= minDistance)
            {
                valZtemp = valZ;
            }
            else
            {
                valZtemp = linktoEnemyScript.CheckDistance() * variation;
            }

            Quaternion targetRotation = Quaternion.LookRotation(new Vector3(linktoEnemyScript.targetTrans.position.x, linktoEnemyScript.targetTrans.position.y, valZtemp) - linktoEnemyScript.thisTransform.position);
            batTransform.rotation = Quaternion.Slerp(batTransform.rotation, targetRotation, Time.deltaTime * rotSpeed);
        }
        else
        {
            Quaternion targetRotation = Quaternion.LookRotation(new Vector3(linktoEnemyScript.targetPoint.x, linktoEnemyScript.targetPoint.y, valZ) - linktoEnemyScript.thisTransform.position);
            batTransform.rotation = Quaternion.Slerp(batTransform.rotation, targetRotation, Time.deltaTime * rotSpeed);
        }

        relativeForce = batTransform.TransformDirection(Vector3.forward);

        // This reversal applies in both modes, so even while heading for targetPoint the thrust
        // flips whenever the target is closer than minDistance.
        if (linktoEnemyScript.CheckDistance() < minDistance)
        {
            relativeForce = -relativeForce;
        }

        linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x * constantSpeed, relativeForce.y * constantSpeed));

        enemyEye.eulerAngles = new Vector3(0, 0, 0);
    }

    public void Fly()
    {
        float distance = linktoEnemyScript.CheckDistance();

        int direc = UnityEngine.Random.Range(0, 5);

        relativeForce = batTransform.TransformDirection(Vector3.forward);

        if (distance < sidestepDistance)
        {
            linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x * vel * -0.7f, relativeForce.y * vel * -0.7f));
        }
    }

    public void Attack()
    {
        if (linktoEnemyScript.CheckDistance() < sidestepDistance)
        {
            // Close in, FireTwo runs as a coroutine, so its half-second gap does not hold up
            // Attack.
            StartCoroutine(FireTwo());
        }
        else
        {
            FireOne();
        }
    }

    public void FireOne ()
    {
        FireLaunch(false);
    }

    public IEnumerator FireTwo()
    {
        FireLaunch(false);

        yield return new WaitForSeconds(0.5f);

        // The second volley passes true, which inverts the aim rotation.
        FireLaunch(true);
    }
    
    public void FireLaunch (bool val)
    {
        int i;

        Vector3 aimPos = aimTransform.position;
        // Flattening the aim point to z 0 before LookAt makes the aim come from the play plane
        // rather than from the enemy's depth.
        aimPos.z = 0;
        aimTransform.position = aimPos;
        aimTransform.LookAt(linktoEnemyScript.playerTrans);

        if (val)
        {
            // Quaternion.Inverse gives the rotation that undoes the LookAt result, so this volley
            // is aimed differently from the first.
            aimTransform.rotation = Quaternion.Inverse(aimTransform.rotation);
        }

        // Each spawn point fires with its own position and rotation rather than aimTransform's; an
        // empty array fires nothing.
        for (i = 0; i < shootSpawn.Length; i++)
        {
            PoolManager.Pools["FlyShooterLava"].Spawn(shoot, shootSpawn[i].position, shootSpawn[i].rotation);
        }
    }
}
