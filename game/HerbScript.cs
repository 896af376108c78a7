/*
 * A physics plant that stays asleep until disturbed, plays a random pooled sound on each collision
 * and is pushed by explosions. ExplosionHit type 0 pushes it away from the player with force 100,
 * and type 1 away from the bomb with force 150; any other type only spawns the particle.
 */
using UnityEngine;

[System.Serializable]
public class HerbScript : MonoBehaviour
{
	public Transform thisTransform;
	public Rigidbody2D thisRigidBody;
	public float startForce= 0f;
	public Vector3 startPoint;
	public GameObject flower;
	public bool isSleeping= false;
	public HingeJoint2D jointDown;
	public ParticleSystem herbParticle;
	public Transform[] herbSound;

	public virtual void Awake() 
	{
		startPoint = thisTransform.position;
		thisRigidBody.Sleep();
	}

	public virtual void OnCollisionEnter2D() 
	{
		if(herbSound.Length>0)PoolManager.Pools["HerbPool"].Spawn(herbSound[Random.Range(0,herbSound.Length)], thisTransform.position, Quaternion.identity);
	}

	public virtual void ExplosionHit(int type) 
	{
		if(herbParticle) PoolManager.Pools["EssentialParticlePool"].Spawn(herbParticle, thisTransform.TransformPoint(0,-.2f,0), Quaternion.identity);
		Vector3 forceDir;
		if(type==0) 
		{
			forceDir = thisTransform.position-PlayerController.playerPosStatic;
			// The direction is normalized, so push strength does not depend on distance. The force
			// is applied at the source's point, which also turns the body when that point is off
			// its center of mass.
			thisRigidBody.AddForceAtPosition(new Vector2(forceDir.x, forceDir.y).normalized * 100, new Vector2(PlayerController.playerPosStatic.x, PlayerController.playerPosStatic.y));
		}
		if(type==1) 
		{
			forceDir = thisTransform.position-PlayerBomb.bombPosStatic;
			thisRigidBody.AddForceAtPosition(new Vector2(forceDir.x, forceDir.y).normalized * 150, new Vector2(PlayerBomb.bombPosStatic.x, PlayerBomb.bombPosStatic.y));
		}

	}

	public virtual void Main() {}
}
