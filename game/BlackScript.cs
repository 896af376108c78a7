/*
 * Gives black walls a hit reaction. Start caches the spark particle prefabs and four wall-hit
 * sound prefabs from the PlayerPool. When an object tagged Player collides, a spark and one
 * randomly chosen sound are spawned from that pool at the first contact point.
 */
using UnityEngine;



/*
 * Name: BlackScript
 * Features: mostly to add more generic behaviour for all black walls.
 */


[System.Serializable]
public class BlackScript : MonoBehaviour {
	
	public ParticleSystem sparkParticleHit;
	public ParticleSystem sparkParticleStay;
	public bool collidingWithBlack;
	public Material splineMaterial;
	public Material blackMaterial;
	
	public Transform[] hitSound;
	
	public void Start () {
		sparkParticleHit = (PoolManager.Pools["PlayerPool"].prefabs["SparkHit"].GetComponent(typeof(ParticleSystem)) as ParticleSystem);
		sparkParticleStay = (PoolManager.Pools["PlayerPool"].prefabs["SparkStay"].GetComponent(typeof(ParticleSystem)) as ParticleSystem);
		
		hitSound = new Transform[4];		
		hitSound[0] = PoolManager.Pools["PlayerPool"].prefabs["WallHit"];
		hitSound[1] = PoolManager.Pools["PlayerPool"].prefabs["WallHit1"];
		hitSound[2] = PoolManager.Pools["PlayerPool"].prefabs["WallHit2"];
		hitSound[3] = PoolManager.Pools["PlayerPool"].prefabs["WallHit3"];
		
	}
	
	public void OnCollisionEnter2D(Collision2D collision) {
	
		if (collision.collider.CompareTag("Player")){
			ContactPoint2D contact = collision.contacts[0];
			// The effect is rotated so its up axis follows the contact normal.
			Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
			Vector3 pos = contact.point;
			// contact.point is 2D, so its z would be 0; here it is set to -9.5 instead.
			Vector3 newpos = new Vector3(pos.x,pos.y,-9.5f);
			PoolManager.Pools["PlayerPool"].Spawn(sparkParticleHit, newpos, rot );
			
			
			// The integer Random.Range excludes its maximum, so the index is 0 to 3.
			int sound = Random.Range(0,hitSound.Length);
			
			PoolManager.Pools["PlayerPool"].Spawn(hitSound[sound], newpos, rot );
		}
	}
}
