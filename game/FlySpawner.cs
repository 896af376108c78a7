/*
 * Moves an enemy through its EnemyScript without shooting. While targetSpawnPoint is true, it
 * turns toward targetPoint and polls CheckIfNear every three seconds. It switches to chasing
 * targetTrans once the target is within distAggro and the enemy is not under water. FixedUpdate
 * turns batTransform gradually and pushes the shared rigidbody along its heading in x and y,
 * backing off inside minDistance only while chasing. Activate also schedules Fly every flyTime
 * seconds, giving an extra backward push when the target is within sidestepDistance.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Runtime.CompilerServices;

[Serializable]
public class FlySpawner : MonoBehaviour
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
        // Fly, not Attack, is the repeating action here; the first call waits a random 1 to 3
        // seconds.
        this.InvokeRepeating("Fly", UnityEngine.Random.Range(1.0f, 3.0f), flyTime);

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
        // Stops the body dead and returns it to spawn-point mode, with polling resuming after
        // three seconds.
        linktoEnemyScript.thisRigidbody.velocity = new Vector3(0, 0, 0);
        linktoEnemyScript.targetSpawnPoint = true;
        this.InvokeRepeating("CheckIfNear", 3, 3);
    }

    public void CheckIfNear()
    {
        linktoEnemyScript.ChangeTargetPoint(varx, vary, false);

        var distance = linktoEnemyScript.CheckDistance();

        if (distance < distAggro && (!linktoEnemyScript.isUnderWater ))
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
                // Below minDistance the aim depth shrinks with distance, reaching 0 at distance 0
                // and valZ at exactly minDistance.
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

        // While heading for the spawn point, the thrust is never reversed, however close the
        // target is.
        if ( linktoEnemyScript.CheckDistance() < minDistance && !linktoEnemyScript.targetSpawnPoint)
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
            // The push is 0.7 of vel against the current heading, applied once per Fly call; e.g.
            // vel 100 gives a force of 70 backward.
            linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x * vel * -0.7f, relativeForce.y * vel * -0.7f));
        }
    }

    public void Attack()
    {
    }
}
