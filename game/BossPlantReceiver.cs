/*
 * Passes an EndedWakeUp call on to the linked BossScript.
 */
using UnityEngine;

public class BossPlantReceiver : MonoBehaviour {
	public BossScript linkToBossPlant;
	public ParticleSystem particleMove;

	public virtual void EndedWakeUp ()
	{
		linkToBossPlant.EndedWakeUp();
	}

	public virtual void Main () {
	
	}
}
