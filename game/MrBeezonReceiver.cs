/*
 * Relays Punch calls to the linked MrBeezon by starting its Punch coroutine; the other handlers
 * are empty.
 */
using UnityEngine;

[System.Serializable]
public class MrBeezonReceiver: MonoBehaviour
{
	public MrBeezon linkToMrBeezon;
	public ParticleSystem particleMove;
		
	public void  Punch (){
		
		StartCoroutine(linkToMrBeezon.Punch());
		
		
	}

	public void  ShieldBlast (){
	}

	public void  Sbuffo (){
	}

	public void  EndIdle (){
	}

	public void  Main (){
	}
}
