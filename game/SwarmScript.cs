/*
 * Drives a hazard that chases the player by physics force and kills on contact, with orbiting
 * lightning and ripple effects. StartFollow and FugaEnded enable the collider, audio and
 * lightning, and StopFollow halts the chase by sliding the body to a fixed point before playing an
 * animation. Lightning targets move on repeating timers: a ray is cast from this object toward a
 * random point on a circle of radius dist, and the target jumps to the first hit. FugaEnd switches
 * on four end lights with sounds in staggered steps and stops the music. Start has to run before
 * anything that uses the looked-up references, hits or sqrMaxVelocity.
 */
using System;
using UnityEngine;

[Serializable]
public class SwarmScript : MonoBehaviour
{
    public Transform thisTransform;

    public Rigidbody2D thisRigidbody;

    public PlayerController linktoPlayerController;

    public MusicScript linkToMusicScript;

    public AudioClip musicFuga;

    public bool isFollowing;

    public Vector2 relativeForce;

    public float movForce;

    public float maxVelocity;

    /// <summary>
    /// Square of maxVelocity, computed once in Start so that Update can compare it against
    /// sqrMagnitude. Changing maxVelocity later leaves this value at the old square.
    /// </summary>
    public float sqrMaxVelocity;

    public Transform lightningOne;

    public Transform lightningTwo;

    public Transform lightningThree;

    public Transform lightningFour;

    public Transform lightningFive;

    public Transform lightningTargetOne;

    public Transform lightningTargetTwo;

    public Transform lightningTargetThree;

    public Transform lightningTargetFour;

    public Transform lightningTargetFive;

    public ParticleSystem jellyParticleOne;

    public ParticleSystem jellyParticleTwo;

    public ParticleSystem jellyParticleTree;

    public ParticleSystem jellyParticleFour;

    public Collider2D coll;

    public float rippleValue;

    public float rippleBaseScale;

    public float rippleDim;

    public Transform rippleTransform;

    public Renderer rippleMaterial;

    public LayerMask layerToTest;

    /// <summary>
    /// Buffer allocated in Start and reused by every raycast; only slot 0 is read.
    /// </summary>
    public RaycastHit2D[] hits;

    /// <summary>
    /// Serves both as the circle radius in FindPointOnCircle, where it is in local units and scaled
    /// by the transform, and as the raycast length in world units.
    /// </summary>
    public float dist;

    public GameObject[] endLights;

    public AudioSource[] endLightsSound;

    public Animation SwarmAnim;

    public AudioSource swarmAudio;

    public LanleLia.Controller.ControllerManager sceneManager;

    public virtual void Start()
    {
        // Each lookup goes by object name and component name. If the named object is absent, Find
        // returns null and the chained GetComponent throws.
        linkToMusicScript = (MusicScript) GameObject.Find("BackgroundMusic(Clone)").GetComponent("MusicScript");
        linktoPlayerController = (PlayerController) GameObject.Find("Player").GetComponent("PlayerController");
        sqrMaxVelocity = maxVelocity * maxVelocity;
        hits = new RaycastHit2D[2];
        sceneManager = (LanleLia.Controller.ControllerManager) GameObject.Find("LanleLiaManager").GetComponent("ControllerManager");
    }

    public virtual void MusicActivate()
    {
        // The coroutine runs on this component, so it ends if this object is disabled or
        // destroyed.
        StartCoroutine(linkToMusicScript.LoadMusic(musicFuga, 0.5f));
    }

    public virtual System.Collections.IEnumerator StartFollow()
    {
        // The collider and lightning go live at once, but Update applies no pull until the
        // one-second wait ends.
        swarmAudio.Play();
        StartLightning();
        coll.enabled = true;
        yield return new WaitForSeconds(1f);
        isFollowing = true;
    }

    public virtual System.Collections.IEnumerator StopFollow()
    {
        // Switching to kinematic first keeps physics from moving the body while its position is
        // interpolated by hand below.
        thisRigidbody.isKinematic = true;
        isFollowing = false;
        float i = 0f;
        float rate = 1f;
        Vector3 startPos = thisTransform.position;
        // i grows by deltaTime * rate, so with rate 1 the slide lasts about one second; at 60 fps
        // that is about 0.0167 per frame, roughly 60 frames. Skipping the last yield lets the
        // animation start in the same frame as the final position.
        while (i < 1f)
        {
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, new Vector3(-61.985f, -38.5f, 0f), i);
            if (!(i >= 1f)) yield return null;
        }
        SwarmAnim.Play("SwarmAnimationStart");
    }

    public virtual System.Collections.IEnumerator FugaEnd()
    {
        // The delays are 0.2, 0.5 and 0.5 s, so the fourth light comes on about 1.2 s after the
        // first. Both arrays need at least four entries.
        endLights[0].SetActive(true);
        endLightsSound[0].Play();
        linkToMusicScript.StopMusic();
        yield return new WaitForSeconds(0.2f);
        endLightsSound[1].Play();
        endLights[1].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        endLightsSound[2].Play();
        endLights[2].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        endLightsSound[3].Play();
        endLights[3].SetActive(true);
    }

    public virtual void FugaEnded()
    {
        // Restores the finished state at once with no delays. It leaves isFollowing unchanged, so
        // no chase resumes.
        swarmAudio.Play();
        coll.enabled = true;
        StartLightning();
        endLights[0].SetActive(true);
        endLights[1].SetActive(true);
        endLights[2].SetActive(true);
        endLights[3].SetActive(true);
    }

    public virtual void Update()
    {
        if (isFollowing)
        {
            // The force is the raw offset times movForce, so the pull grows with distance: an
            // offset of (3,4) with movForce 2 gives a force of (6,8). The cast to Vector2 drops z.
            relativeForce = (Vector2) (linktoPlayerController.thisTransform.position - thisTransform.position);
            thisRigidbody.AddForce(new Vector2(relativeForce.x * movForce, relativeForce.y * movForce));
            // Clamps the speed while keeping its direction: with maxVelocity 5 (square 25), a
            // velocity of (6,8) has a square of 100 and is rescaled to (3,4).
            if (!(thisRigidbody.velocity.sqrMagnitude <= sqrMaxVelocity)) thisRigidbody.velocity = thisRigidbody.velocity.normalized * maxVelocity;
        }
        // Runs whether or not the swarm is following, turning the ripple by rippleValue degrees
        // per second about z.
        rippleTransform.Rotate(Vector3.forward * Time.deltaTime * rippleValue);
    }

    public virtual void OnTriggerEnter2D(Collider2D trigger)
    {
        // Damage goes to the PlayerController found in Start, not to the object that entered the
        // trigger.
        if (trigger.CompareTag("Player")) linktoPlayerController.DoDamage(100000f, thisTransform.position, true, 1f, true, 500f);
    }

    public virtual void StartLightning()
    {
        // Targets first land on the bare circle without a raycast. Each InvokeRepeating then gives
        // one target its own delay and period; target three, for example, first moves after 0.5 s
        // and then every 2 s. Each call adds another set of timers, and only the CancelInvoke in
        // StopLightning removes them.
        lightningTargetOne.position = FindPointOnCircle();
        lightningTargetTwo.position = FindPointOnCircle();
        lightningTargetThree.position = FindPointOnCircle();
        lightningTargetFour.position = FindPointOnCircle();
        lightningTargetFive.position = FindPointOnCircle();
        // This calls a method named SetActive on the lightning objects' components, not
        // GameObject.SetActive. With the default options, a receiver must exist.
        lightningOne.SendMessage("SetActive", true);
        lightningTwo.SendMessage("SetActive", true);
        lightningThree.SendMessage("SetActive", true);
        lightningFour.SendMessage("SetActive", true);
        lightningFive.SendMessage("SetActive", true);
        InvokeRepeating("ChangeTargetPosTransOne", 0.2f, 1f);
        InvokeRepeating("ChangeTargetPosTransTwo", 0f, 0.5f);
        InvokeRepeating("ChangeTargetPosTransThree", 0.5f, 2f);
        InvokeRepeating("ChangeTargetPosTransFour", 0.1f, 1.5f);
        InvokeRepeating("ChangeTargetPosTransFive", 0.3f, 0.5f);
    }

    public virtual void StopLightning()
    {
        lightningOne.SendMessage("SetActive", false);
        lightningTwo.SendMessage("SetActive", false);
        lightningThree.SendMessage("SetActive", false);
        lightningFour.SendMessage("SetActive", false);
        lightningFive.SendMessage("SetActive", false);
        // Without arguments, this cancels every invoke on this component, including all five
        // retargeting timers.
        CancelInvoke();
        lightningOne.gameObject.SetActive(false);
        lightningTwo.gameObject.SetActive(false);
        lightningThree.gameObject.SetActive(false);
    }

    public virtual void StopLightingObj()
    {
        lightningOne.gameObject.SetActive(false);
        lightningTwo.gameObject.SetActive(false);
        lightningThree.gameObject.SetActive(false);
    }

    public virtual System.Collections.IEnumerator ChangeTargetPos(float timing, Transform trans)
    {
        // The total time is split into 300 steps: a timing of 3 gives 0.01 s per step. Each wait
        // still lasts at least one frame.
        timing /= 300;
        for (int i = 0; i < 300; i++)
        {
            Vector3 tempPos = FindPointOnCircle();
            Vector3 dir = tempPos - thisTransform.position;
            dir = dir.normalized;
            // RaycastNonAlloc writes only the hits it finds, so slot 0 is reset first. Without the
            // reset, a stale hit from an earlier cast would move the target.
            hits[0] = new RaycastHit2D();
            Physics2D.RaycastNonAlloc(thisTransform.position, dir.normalized, hits, dist, layerToTest);
            // Only the hit's x and y are used; z is pinned at -10.
            if (hits[0]) trans.position = new Vector3(hits[0].point.x, hits[0].point.y, -10f);
            yield return new WaitForSeconds(timing);
        }
    }

    /// <summary>
    /// Same steps as the coroutine above, done once for the given target.
    /// </summary>
    public virtual void ChangeTargetPosTrans(Transform trans)
    {
        Vector3 tempPos = FindPointOnCircle();
        Vector3 dir = tempPos - thisTransform.position;
        dir = dir.normalized;
        hits[0] = new RaycastHit2D();
        Physics2D.RaycastNonAlloc(thisTransform.position, dir.normalized, hits, dist, layerToTest);
        if (hits[0]) trans.position = new Vector3(hits[0].point.x, hits[0].point.y, -10f);
    }

    public virtual System.Collections.IEnumerator ChangeTargetPos(float timing)
    {
        timing /= 300;
        for (int i = 0; i < 300; i++)
        {
            lightningTargetOne.position = FindPointOnCircle();
            lightningTargetTwo.position = FindPointOnCircle();
            lightningTargetThree.position = FindPointOnCircle();
            yield return new WaitForSeconds(timing);
        }
    }

    public virtual Vector3 FindPointOnCircle()
    {
        // Integer arguments give whole degrees from 0 to 359. The point is built in local space
        // and transformed to world space, so this object's rotation and scale reshape the circle.
        float fi = UnityEngine.Random.Range(0, 360);
        Vector3 relPos = new Vector3(Mathf.Cos(fi * Mathf.Deg2Rad), Mathf.Sin(fi * Mathf.Deg2Rad), 0f);
        return thisTransform.TransformPoint(relPos * dist);
    }

    /// <summary>
    /// This and the four methods below repeat ChangeTargetPosTrans for a fixed target with no
    /// parameter, which is the form InvokeRepeating calls by name.
    /// </summary>
    public virtual void ChangeTargetPosTransOne()
    {
        Vector3 tempPos = FindPointOnCircle();
        Vector3 dir = tempPos - thisTransform.position;
        dir = dir.normalized;
        hits[0] = new RaycastHit2D();
        Physics2D.RaycastNonAlloc(thisTransform.position, dir.normalized, hits, dist, layerToTest);
        if (hits[0]) lightningTargetOne.position = new Vector3(hits[0].point.x, hits[0].point.y, -10f);
    }

    public virtual void ChangeTargetPosTransTwo()
    {
        Vector3 tempPos = FindPointOnCircle();
        Vector3 dir = tempPos - thisTransform.position;
        dir = dir.normalized;
        hits[0] = new RaycastHit2D();
        Physics2D.RaycastNonAlloc(thisTransform.position, dir.normalized, hits, dist, layerToTest);
        if (hits[0]) lightningTargetTwo.position = new Vector3(hits[0].point.x, hits[0].point.y, -10f);
    }

    public virtual void ChangeTargetPosTransThree()
    {
        Vector3 tempPos = FindPointOnCircle();
        Vector3 dir = tempPos - thisTransform.position;
        dir = dir.normalized;
        hits[0] = new RaycastHit2D();
        Physics2D.RaycastNonAlloc(thisTransform.position, dir.normalized, hits, dist, layerToTest);
        if (hits[0]) lightningTargetThree.position = new Vector3(hits[0].point.x, hits[0].point.y, -10f);
    }

    public virtual void ChangeTargetPosTransFour()
    {
        Vector3 tempPos = FindPointOnCircle();
        Vector3 dir = tempPos - thisTransform.position;
        dir = dir.normalized;
        hits[0] = new RaycastHit2D();
        Physics2D.RaycastNonAlloc(thisTransform.position, dir.normalized, hits, dist, layerToTest);
        if (hits[0]) lightningTargetFour.position = new Vector3(hits[0].point.x, hits[0].point.y, -10f);
    }

    public virtual void ChangeTargetPosTransFive()
    {
        Vector3 tempPos = FindPointOnCircle();
        Vector3 dir = tempPos - thisTransform.position;
        dir = dir.normalized;
        hits[0] = new RaycastHit2D();
        Physics2D.RaycastNonAlloc(thisTransform.position, dir.normalized, hits, dist, layerToTest);
        if (hits[0]) lightningTargetFive.position = new Vector3(hits[0].point.x, hits[0].point.y, -10f);
    }

    public virtual void TriggerParticleOne()
    {
        jellyParticleOne.Play();
    }

    public virtual void TriggerParticleTwo()
    {
        jellyParticleTwo.Play();
    }

    public virtual void TriggerParticleTree()
    {
        jellyParticleTree.Play();
    }

    public virtual void TriggerParticleFour()
    {
        jellyParticleFour.Play();
    }

    public virtual void Main()
    { }
}
