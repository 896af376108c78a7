/*
 * Runs the collapse after the boss fight and restores it on reload. Start checks the save and, if
 * RobossDead is set, closes the door, swaps in the collapsed scenery and disables both triggers.
 * Activate runs once, when testEffect turns on. It saves progress, then fades out, swaps the
 * scenery, teleports the player to endPoint and fades back in.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RobossFrana: MonoBehaviour
{
	
	public bool activated;
	
	public GameObject neroNoFrana;
	public GameObject neroFrana;
	
	public ParticleSystem franaParticleOne;
	public ParticleSystem franaParticleTwo;
	public ParticleSystem franaParticleThree;
	
	public Transform endPoint;

	public RockFallManager linkToRockFallManager;
	

	public GameObject doorObj;
	public GameObject doorTrigger;
	public GameObject robossTrigger;
	
	public PlayerController linkToPlayerScript;
	
	public FadeEffect linktoFadeOut;
	
	public bool testEffect;
	
	public virtual void  Start (){
		linkToPlayerScript = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		linktoFadeOut = (FadeEffect)GameObject.Find("Fadeout").GetComponent("FadeEffect");
		if (SaveClass.Check("RobossDead")){
			doorObj.SendMessage("DoorClosed");
			neroNoFrana.SetActive(false);
			neroFrana.SetActive(true);
			robossTrigger.SetActive(false);
			doorTrigger.SetActive(false);
		}
		
		// Clears the Blink flag in both the save and GameClass while the boss is not yet recorded
		// as dead.
		if (SaveClass.GetInt("Blink") == 1 && SaveClass.GetInt("RobossDead") == 0){
			SaveClass.SetInt("Blink", 0);
			GameClass.blink = false;
		}
		
	}

	public virtual void  Update (){
		
		// activated keeps Update from starting the coroutine again on later frames.
		if (!activated){
			if (testEffect){
				activated = true;
				StartCoroutine(Activate());
			}
		}
		
	}

	public virtual System.Collections.IEnumerator  Activate (){
		
		linkToPlayerScript.StopInfiniteCameraShake();
		linkToPlayerScript.InfiniteCameraShake(0.5f);
		GameClass.AddGamePercentage(5f);
		// Progress is saved before any effect plays: level, spawn point 3 and the RobossDead flag.
		SaveClass.SetString("Level", "3_5boss");
		SaveClass.SetInt("SpawnPoint", 3);
		SaveClass.SetInt("RobossDead", 1);
		franaParticleOne.Play();
		
		yield return new WaitForSeconds (0.5f);
		
		yield return new WaitForSeconds (2f);
		
		// The fade-out starts 2.5 s in; the scenery swap and teleport follow 3.5 s later.
		linktoFadeOut.FadeOutRoboss();

		yield return new WaitForSeconds (2.5f);
		
		yield return new WaitForSeconds (1f);
		
		neroNoFrana.SetActive(false);
		neroFrana.SetActive(true);
		franaParticleOne.Stop();
		franaParticleOne.Clear();
		linkToPlayerScript.RobossDeadTeleport(endPoint.position);
		
		yield return new WaitForSeconds (2f);
		// The shake stops and the fade-in starts 8 s after activation.
		linkToPlayerScript.StopInfiniteCameraShake();
		linktoFadeOut.FadeIn();
		
	}

	public virtual void  Main (){
	}
}
