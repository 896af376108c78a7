/*
 * Power-up pickup that removes itself at Start if its power is already saved as unlocked. Start
 * first chooses a tutorial screen by platform, then reads the saved value stored under powerName.
 * Blink also needs RobossDead set to 1; without it, Blink's saved value is reset to 0 and
 * GameClass.blink is cleared. AssignParticle and UnlockTrophy map powerName to fixed numbers.
 */
using System;
using UnityEngine;
using LanleLia;
using LanleLia.Controller;

[Serializable]
public class PowerUp : MonoBehaviour
{
	public Transform thisTransform;
	
	public string powerName;
	
	public Transform powerSound;
	public ParticleSystem baseParticle;
	public ParticleSystem pickUpParticle;
	public int particleNumber;
	
	public GameObject tutorialTouch;
	public GameObject tutorialVita;
	public GameObject tutorialScreen;
	
	public PlayerController linktoPlayerController;
	
	public virtual void Start()
	{
		linktoPlayerController = (PlayerController) GameObject.Find ("Player").GetComponent ("PlayerController");
		thisTransform = (Transform)GetComponent(typeof(Transform));
		
		// SPECIAL
		if(Application.platform == RuntimePlatform.PSP2 || Application.platform == RuntimePlatform.PS4 || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// The listed console and desktop players use the tutorialVita object, and every other
			// platform uses tutorialTouch.
			tutorialScreen = tutorialVita;
		}
		else
		{
			tutorialScreen = tutorialTouch;
		}
		
		if(powerName == "Blink")
		{
			if(SaveClass.GetInt("Blink") == 1 && SaveClass.GetInt ("RobossDead") == 1)
			{
				if(baseParticle)
				{
					baseParticle.Stop();
				}
				// Destroy only takes effect after the current frame, so the tutorial cleanup and
				// the GameClass.blink assignment below still run.
				Destroy(this.gameObject);
				
				if(tutorialScreen)
				{
					Destroy(tutorialScreen);
				}
				
				GameClass.blink = true;
			}
			else
			{
				// Blink counts as owned only when both saved values are 1. Otherwise its saved
				// flag is set back to 0, so a Blink save without RobossDead does not persist.
				SaveClass.SetInt("Blink", 0);
				GameClass.blink = false;
			}
		}
		else
		{
			if(SaveClass.GetInt(powerName) == 1)
			{
				if(baseParticle)
				{
					baseParticle.Stop();
				}
				Destroy(this.gameObject);
				
				if(tutorialScreen)
				{
					Destroy(tutorialScreen);
				}
			}
		}
	}

	public virtual void AssignParticle()
	{
		// A name outside this list leaves particleNumber unchanged.
		switch(powerName)
		{
		case "Shield":
			particleNumber = 4;
			break; 
		case "Bomb":
			particleNumber = 5;
			break; 
		case "Turbo":
			particleNumber = 6;
			break; 
		case "Blink":
			particleNumber = 7;
			break; 
		case "Disguise":
			particleNumber = 8;
			break; 
		case "MiniTurbo":
			particleNumber = 9;
			break; 
		case "SuperShield":
			particleNumber = 10;
			break; 
		case "MultiBomb":
			particleNumber = 11;
			break;
		case "CoolDown":
			particleNumber = 12;
			break;
		}
	}
	
	public virtual void UnlockTrophy()
	{
		// An unmatched powerName keeps trophyNum at 0, and 0 is still passed to UnlockTrophy.
		int trophyNum = 0;
		switch(powerName)
		{
		case "Shield":
			trophyNum = 15;
			break; 
		case "Bomb":
			trophyNum = 16;
			break; 
		case "Turbo":
			trophyNum = 17;
			break; 
		case "Blink":
			trophyNum = 18;
			break; 
		case "Disguise":
			trophyNum = 19;
			break; 
		case "MiniTurbo":
			trophyNum = 20;
			break; 
		case "SuperShield":
			trophyNum = 22;
			break; 
		case "MultiBomb":
			trophyNum = 21;
			break;
		case "CoolDown":
			trophyNum = 23;
			break;
		}
		
		LanleLiaManager.trophyManagerInstance.UnlockTrophy(trophyNum);
	}
}
