/*
 * Makes an EnemyScript-driven enemy home on its target underwater. While the enemy is active,
 * coming within attackDist while GameClass.underWater is true sets launched. From then on, every
 * frame it faces the target in the z=0 plane and moves forward at constantSpeed. OnSpawned clears
 * launched for pooled reuse.
 */
using UnityEngine;

[System.Serializable]
public class UnderWaterSpriteMain : MonoBehaviour {
	
	public ParticleSystem mainParticles;
	
	public EnemyScript linktoEnemyScript;
	
	public float attackDist;
	public bool launched;
	
	public float constantSpeed;
	
	public void OnSpawned()
	{
		// A pooled instance would otherwise keep homing from its previous life.
		launched = false;
	}
	
	public void Activate()
	{
		mainParticles.Play();
	}
	
	public void Deactivate()
	{
		mainParticles.Stop();
		mainParticles.Clear();
	}
	
	public void OnWaterExit()
	{
		StartCoroutine(linktoEnemyScript.KillFunction());
	}
	
	public void Update()
	{
		
		if(linktoEnemyScript.isactive)
		{
			if(linktoEnemyScript.CheckDistance() <= attackDist && !launched)
			{
				// Once launched, the flag stays set even if underWater later becomes false.
				if(GameClass.underWater)
				{
					launched = true;
				}
			}
			
			if(launched)
			{
				linktoEnemyScript.thisTransform.LookAt(new Vector3(linktoEnemyScript.targetTrans.position.x,linktoEnemyScript.targetTrans.position.y,0));
				
				// Translate uses local space, so this moves along the facing set one line above,
				// at constantSpeed units per second.
				linktoEnemyScript.thisTransform.Translate(constantSpeed * Vector3.forward  * Time.deltaTime);
			}
		}
		
	}
}
