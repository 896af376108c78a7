/*
 * Spawns a splash and a random entry or exit sound on the water surface when anything not tagged
 * "PlayerTrigger" enters or leaves this 2D trigger. The effects are placed at the visitor's x.
 * Awake reads the surface height once from coll2D's top edge, so the splash height is fixed after
 * that.
 */
using UnityEngine;

[System.Serializable]
public class WaterParticlesScript : MonoBehaviour {
	
	public string waterPool;
	
	public Transform waterParticle;
	
	public Transform[] waterSoundEffectIn;
	public Transform[] waterSoundEffectOut;
	
	public BoxCollider2D myCollider;
	
	public Collider2D coll2D;
	
	public Vector2 max;
	
	public Vector3 contactPoint;
	
	public float yMax;
	
	public void Awake()
	{
		max = myCollider.size;

		// bounds.max.y is the top edge in world space at the time Awake runs.
		yMax = coll2D.bounds.max.y;
	}
	
		
	public void OnTriggerEnter2D( Collider2D other)
	{
		if(!other.CompareTag("PlayerTrigger"))
		{
			contactPoint = other.transform.position;
			
			// z = -2 places the spawned effects in front of the z=0 plane.
			var pos = new Vector3(contactPoint.x,yMax,-2);
			
			if(waterParticle) PoolManager.Pools[waterPool].Spawn(waterParticle, pos, Quaternion.identity);
			
			// Random.Range(int,int) excludes the upper bound, so any index from 0 to Length-1 can
			// be picked; an empty array spawns no sound.
			if(waterSoundEffectIn.Length > 0) PoolManager.Pools[waterPool].Spawn(waterSoundEffectIn[Random.Range(0,waterSoundEffectIn.Length)], pos, Quaternion.identity);
		}
	}
	
	public void OnTriggerExit2D( Collider2D other)
	{
		if(!other.CompareTag("PlayerTrigger"))
		{
			contactPoint = other.transform.position;
			
			var pos = new Vector3(contactPoint.x,yMax,-2);
			
			if(waterParticle) PoolManager.Pools[waterPool].Spawn(waterParticle, pos, Quaternion.identity);
			
			// Exits use the separate waterSoundEffectOut set but the same position and particle.
			if(waterSoundEffectOut.Length > 0) PoolManager.Pools[waterPool].Spawn(waterSoundEffectOut[Random.Range(0,waterSoundEffectOut.Length)], pos, Quaternion.identity);
		}
	}
}
