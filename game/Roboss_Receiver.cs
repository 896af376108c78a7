/*
 * Called when the wake animation ends. EndAnim switches on the real head and body objects and
 * hides the fake ones. The fake body stays active with its renderers disabled. The other handlers
 * are empty.
 */
using UnityEngine;

[System.Serializable]
public class Roboss_Receiver: MonoBehaviour
{
	
	public GameObject robossHeadTrue;
	public GameObject robossInnerTrue;
	public GameObject robossOuterTrue;
	
	public GameObject robossHeadFake;
	public Renderer robossInnerFake;
	public Renderer robossOuterFake;
	
	public ParticleSystem particleMove;
	
	public void  EndAnim (){
		robossHeadTrue.SetActive(true);
		robossInnerTrue.SetActive(true);
		robossOuterTrue.SetActive(true);
		robossHeadFake.SetActive(false);
		robossInnerFake.enabled = false;
		robossOuterFake.enabled = false;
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
