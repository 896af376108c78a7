/*
 * Unlocks trophy trophyNumber when a Player-tagged collider first enters, and done stops this
 * instance from unlocking it again.
 */
using UnityEngine;

[System.Serializable]
public class TrophyUnlockCollider : MonoBehaviour
{	
	public int trophyNumber = 0;
	public bool done = false;

	public virtual void  Start () 
	{	
	}
	

	public virtual void OnTriggerEnter2D (Collider2D trigger) 
	{
		if (trigger.CompareTag("Player") && !done)
		{
			LanleLia.LanleLiaManager.trophyManagerInstance.UnlockTrophy(trophyNumber);
			done = true;
		}
	}

}
