/*
 * A pooled spinning shield that grows toward endScale and explodes after timer seconds: it spawns
 * explosionParticle from PlayerPool and despawns itself. ExplodeNow does the same at once and
 * stops the timed coroutine. Both reset the scale to 0.5 before despawning, so a reused instance
 * starts small.
 */
using LanleLia.Utility;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StaticShield : MonoBehaviour {
	
	public Transform trans;
	public Vector3 scale;
	public Vector3 endScale;
	public float vel;	
	public float timer;
	public ParticleSystem explosionParticle;
	
    public virtual void Start (){
        trans = (Transform) GetComponent(typeof(Transform));
		scale = new Vector3(0.5f,0.5f,0.5f);
	}
	
	public virtual void OnSpawned (){
		scale = new Vector3(0.5f,0.5f,0.5f);
 		StartCoroutine(Explode());
	}
	
	public virtual void Update (){
		trans.Rotate(Time.deltaTime*40,Time.deltaTime*40,0);
		// Each frame the scale covers a fraction deltaTime * vel of the remaining distance; with
		// vel 5 at 60 fps that is about 8% per frame, so the scale eases toward endScale.
		trans.localScale = Vector3.Lerp(trans.localScale,endScale ,Time.deltaTime*vel);
 
	}
	
	public virtual IEnumerator Explode (){
		yield return new WaitForSeconds(timer);
		PoolManager.Pools["PlayerPool"].Spawn(explosionParticle,trans.TransformPoint(0,0,0),trans.rotation);
		trans.localScale = new Vector3(0.5f,0.5f,0.5f);
		PoolManager.Pools["PlayerPool"].Despawn(transform);

	}
	
	public virtual void ExplodeNow (){
		trans.localScale = new Vector3(0.5f,0.5f,0.5f);
		PoolManager.Pools["PlayerPool"].Spawn(explosionParticle,trans.TransformPoint(0,0,0),trans.rotation);
		// Stopping the coroutines keeps the pending timed Explode from running on this instance.
		StopAllCoroutines();
		PoolManager.Pools["PlayerPool"].Despawn(transform);
	}
}
