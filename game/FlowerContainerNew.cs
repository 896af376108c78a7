/*
 * A container that glows while unopened and releases energy when hit. Activate starts an endless
 * color cycle unless the container is already opened, and Deactivate stops it. The first Hit plays
 * the animation and spawns spawnEnergyNumber energy prefabs scattered around the container.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FlowerContainerNew : MonoBehaviour
{
	
	public Transform  spawnEnergyPrefab;
	public int  spawnEnergyNumber;
	
	public Vector2  spawnEnergyQuad;
	
	public Transform thisTransform;
	public Renderer  glowMaterial;
	public Color  colorBase;
	public Color  colorFull;
	public Color  colorOff;
	public float  cycleDuration = 1;
	public float  turnOffDuration = 1;
	
	public bool opened = false;

	public virtual void Activate() 
	{
		
		if(!opened)StartCoroutine("ChangeColor");
		else glowMaterial.material.color = colorOff;
		
	}

	public virtual void Deactivate() 
	{
		
		StopAllCoroutines();
		
	}

	public virtual void Hit() 
	{
		if(!opened)
		{
			opened = true;
			((Animation)GetComponent(typeof(Animation))).Play();
			
			for(var i=0;i<spawnEnergyNumber;i++)
			{
				// Each piece lands within ±spawnEnergyQuad of the center at z 0; for example, (1,
				// 0.5) gives x offsets in [-1, 1] and y offsets in [-0.5, 0.5].
				PoolManager.Pools["EssentialParticlePool"].Spawn(spawnEnergyPrefab, new Vector3(thisTransform.position.x+Random.Range(-spawnEnergyQuad.x,spawnEnergyQuad.x), thisTransform.position.y+Random.Range(-spawnEnergyQuad.y,spawnEnergyQuad.y), 0), Quaternion.identity);
			}
		}
	}

	public virtual IEnumerator ChangeColor() 
	{
		for(;;)
		{
			// PingPong runs 0→cycleDuration→0, so dividing gives 0→1→0; with cycleDuration 1, the
			// glow goes from colorBase to colorFull and back every 2 seconds.
			var lerp = Mathf.PingPong(Time.time, cycleDuration)/cycleDuration;
			glowMaterial.material.color = Color.Lerp(colorBase, colorFull, lerp);
			yield return null;
		}
	}

	public virtual IEnumerator TurnOff() 
	{
		
		Color  temColor;
		
		var  i=0.0f;
		var rate = 1.0f/turnOffDuration;
		while (i < 1.0f) 
		{
			i += Time.deltaTime * rate;
			glowMaterial.material.color = Color.Lerp(colorBase, colorOff, i);
			yield return null;
		}
	}

	public virtual void Main() {}
}
