/*
 * Hit shows one crack object picked at random from incrinatura, and repeated hits can pick the
 * same one.
 */
using UnityEngine;

[System.Serializable]
public class FlowerContainer : MonoBehaviour
{
	
	public GameObject[] incrinatura;

	public virtual void Hit() 
	{
		
		var aa = Random.Range(0,incrinatura.Length);
		
		incrinatura[aa].SetActive(true);
	}

	public virtual void Main() {}
}
