/*
 * A single-use light flower that works through 3D triggers. While it is still charged, a collider
 * tagged PlayerTrigger shows its particles. The first Player contact spawns a burst and swaps the
 * main light for the small one.
 */
using UnityEngine;

[System.Serializable]
public class LightFlowerDef : MonoBehaviour
{
	public GameObject flowerParticles;
	public GameObject mainLight;
	public GameObject smallLight;
	public bool particlesActive=false;
	
	public ParticleSystem flowerExplosion;
	
	private Transform thisTransform;

	public virtual void Start() 
	{
		flowerParticles.SetActive(false);
		smallLight.SetActive(false);
		// particlesActive starts true and is cleared by the first Player contact, so the burst and
		// light swap happen only once.
		particlesActive = true;
		thisTransform = (Transform)GetComponent(typeof(Transform));
	}

	public virtual void OnTriggerEnter(Collider other) 
	{
		if(other.CompareTag("PlayerTrigger")&&particlesActive==true)
		{
			flowerParticles.SetActive(true);
		}
		
		if(other.CompareTag("Player"))
		{
			flowerParticles.SetActive(false);
			
			if(particlesActive==true)
			{
				PoolManager.Pools["PoolManager"].Spawn(flowerExplosion, new Vector3(thisTransform.position.x, thisTransform.position.y, -9f), thisTransform.rotation);
				mainLight.SetActive(false);
				smallLight.SetActive(true);
			}
			
			particlesActive = false;
			
		}
	}

	public virtual void OnTriggerExit(Collider other) 
	{
		
		flowerParticles.SetActive(false);
		
	}

	public virtual void Main() {}
}
