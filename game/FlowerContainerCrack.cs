/*
 * On the first hit, swaps the intact container for one of two broken versions; cracked makes later
 * hits do nothing until OnSpawned resets it for pooled reuse.
 */
using UnityEngine;

[System.Serializable]
public class FlowerContainerCrack : MonoBehaviour
{
	
	public bool cracked = false;
	public GameObject cassaNormal;
	public GameObject cassaBreakOne;
	public GameObject cassaBreakTwo;

	public virtual void OnSpawned() 
	{
		cracked = false;
	}

	public virtual void Activate() 
	{
		
	}

	public virtual void Hit() 
	{
		
		if(!cracked)
		{
			cassaNormal.SetActive(false);
			cracked = true;
			// Integer Random.Range excludes the upper bound, so aa is 0 or 1 with equal odds.
			var aa = Random.Range(0,2);
			if(aa==0) cassaBreakOne.SetActive(true);
			else cassaBreakTwo.SetActive(true);
		}
	}

	public virtual void Main() {}
}
