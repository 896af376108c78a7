/*
 * Runs one switch of a staged side quest. On Start it copies its step from the linked selector,
 * shows that step's power line, and restores its opened look from an attached StateSaver. It also
 * lights the tile groups already completed according to GameClass.subQuestTriggerOpened. When
 * DoDamage runs and GameClass.subQuestObj equals the step, it plays feedback, fades colors, clears
 * subQuestObj, stores progress through SaveClass and starts OpenDoor. OpenDoor saves state 1,
 * which Start reads back on the next load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SubQuestSwitch : MonoBehaviour {

	public int subQuestStep;
	
	public Transform[] doorCollection;
	
	public bool changed;
	
	public bool playAudio;
	
	public AudioSource doorAudioNo;
	public AudioSource doorAudioYes;
	
	public Renderer[] energyColor;
	
	public Color colorOn;
	public Color colorOff;
	public float colorTime;
	
	public Renderer[] tetrisPiecesOne;
	public Renderer[] tetrisPiecesTwo;
	public Renderer[] tetrisPiecesThree;
	public Renderer[] tetrisPiecesFour;

	
	public GameObject[] PowerLines;
	public GameObject keyObj;
	public Animation keyHoleAnim;

	public PlayerController linkToPlayerController;
	
	public SubQuestSwitcherSelector linkToSubQuestSwitch;
	
	public StateSaver linkToStateSaver;
	
	public void Start () {
		// Steps outside 2 to 5 enable no power line below.
		subQuestStep = linkToSubQuestSwitch.subQuestStep;
		
		linkToPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();

		ColorSet(colorOff);

		// The StateSaver is optional. State 1 is what OpenDoor saves, so a used switch comes back
		// opened, and changed stops DoDamage from acting again.
		if (this.transform.GetComponent<StateSaver>()) {
			linkToStateSaver = this.transform.GetComponent<StateSaver>();
			if(linkToStateSaver.state == 1) {
				keyObj.SetActive(true);
				if(keyHoleAnim) keyHoleAnim.Play("Opened");
				ColorSet(colorOn);
				changed = true;
			}
		}

		// Step n enables PowerLines[n - 2], so step 4 enables PowerLines[2]; the array needs an
		// entry for the highest step used.
		if(subQuestStep == 2 ) PowerLines[0].SetActive(true);
		if(subQuestStep == 3 ) PowerLines[1].SetActive(true);
		if(subQuestStep == 4 ) PowerLines[2].SetActive(true);
		if(subQuestStep == 5 ) PowerLines[3].SetActive(true);
		
		// Groups light cumulatively: a value of 3 lights groups one and two, 5 lights all four,
		// and values outside 2 to 5 light none.
		if(GameClass.subQuestTriggerOpened == 2 ) {
			ColorSetTiles(tetrisPiecesOne , colorOn);
		}	
		if(GameClass.subQuestTriggerOpened == 3 ) {
			ColorSetTiles(tetrisPiecesOne , colorOn);
			ColorSetTiles(tetrisPiecesTwo , colorOn);
		}
		if(GameClass.subQuestTriggerOpened == 4 ) {
			ColorSetTiles(tetrisPiecesOne , colorOn);
			ColorSetTiles(tetrisPiecesTwo , colorOn);
			ColorSetTiles(tetrisPiecesThree , colorOn);
		}
		if(GameClass.subQuestTriggerOpened == 5 ) {
			ColorSetTiles(tetrisPiecesOne , colorOn);
			ColorSetTiles(tetrisPiecesTwo , colorOn);
			ColorSetTiles(tetrisPiecesThree , colorOn);
			ColorSetTiles(tetrisPiecesFour , colorOn);
		}
	}
	
	/// <summary>
	/// The damage amount is ignored; only the match between GameClass.subQuestObj and this step
	/// decides the outcome.
	/// </summary>
	public IEnumerator DoDamage (int damage) {
		if ( !changed ) {
			if( GameClass.subQuestObj == subQuestStep ) {
				// Step 1 waits one second before clearing subQuestObj and saving, so the key HUD
				// updates after the keyhole animation starts.
				if( subQuestStep == 1 ) {
					changed = true;
					doorAudioYes.Play();
					linkToPlayerController.ShowHUD(5f,13); 
					keyObj.SetActive(true);
					keyHoleAnim.Play("Open");
					StartCoroutine(ColorChange(colorOff, colorOn , colorTime));
					yield return new WaitForSeconds(1.0f);
					GameClass.subQuestObj = 0 ;
					linkToPlayerController.UpdateKeyHUD();
					SaveClass.SetInt("SubQuestObj" , GameClass.subQuestObj);
					StartCoroutine(OpenDoor());
				}
				else if( subQuestStep > 1 ) {
					// Later steps also save subQuestTriggerOpened as their own step, so a hit on
					// step 3 stores 3 and Start later lights groups one to three.
					changed = true;
					doorAudioYes.Play();
					if( subQuestStep == 2 ) {
						linkToPlayerController.ShowHUD(5f, 14);
						StartCoroutine(ColorChangeStele(tetrisPiecesOne , colorOff, colorOn , colorTime));
					}
					else if ( subQuestStep == 3 ) {
						linkToPlayerController.ShowHUD(5f, 15);
						StartCoroutine(ColorChangeStele(tetrisPiecesTwo , colorOff, colorOn , colorTime));
					}
					else if ( subQuestStep == 4 ) {
						linkToPlayerController.ShowHUD(5f, 16);
						StartCoroutine(ColorChangeStele(tetrisPiecesThree , colorOff, colorOn , colorTime));
					}
					else if ( subQuestStep == 5 ) {
						linkToPlayerController.ShowHUD(5f, 17);
						StartCoroutine(ColorChangeStele(tetrisPiecesFour , colorOff, colorOn , colorTime));
					}
					GameClass.subQuestObj = 0 ;
					GameClass.subQuestTriggerOpened = subQuestStep;
					linkToPlayerController.UpdateKeyHUD();
					SaveClass.SetInt("SubQuestObj" , GameClass.subQuestObj);
					SaveClass.SetInt("subQuestTriggerOpened" , GameClass.subQuestTriggerOpened);
					StartCoroutine(OpenDoor());
				}
				
			}
			else {
				// A mismatch leaves changed false, so the switch can be hit again.
				if( subQuestStep == 1 ) keyHoleAnim.Play("Stuck");
				doorAudioNo.Play();
			}
		}
	}
	
	
	
	/// <summary>
	/// Waits 0.2 seconds, then sends OpenDoor to each door transform, skipping null slots.
	/// </summary>
	public IEnumerator OpenDoor () {
		yield return new WaitForSeconds(.2f);
		for (int j = 0; j < doorCollection.Length; j++) {
  			Transform step = doorCollection[j];
  			if(step) step.SendMessage("OpenDoor");
  		}
		changed = true;
		// Without a StateSaver nothing is stored, and the switch starts closed again on reload.
		if(linkToStateSaver) linkToStateSaver.SaveState(1);
	}
	
	
	/// <summary>
	/// Renderer.material gives each renderer its own material instance, so only these renderers
	/// change color.
	/// </summary>
	public void ColorSet (Color setColor) {
		for (int a = 0; a < energyColor.Length; a++) energyColor[a].material.SetColor("_Color",setColor);
	}
	public void ColorSetTiles (Renderer[] tileSet , Color setColor) {
		for (int a = 0; a < tileSet.Length; a++) tileSet[a].material.SetColor("_Color",setColor);
	}
	
	/// <summary>
	/// t is the fraction per second: with timer 2 at 60 fps, each frame adds about 0.0083.
	/// Color.Lerp clamps, so overshooting 1 on the last frame still yields endColor.
	/// </summary>
	public IEnumerator ColorChangeStele (Renderer[] steleSet, Color startColor, Color endColor , float timer) {
		float t = (1 / timer);
		float time = 0.0f; //this is what we'll be manipulating to change color
		
		while (time < 1){ //this is the color changing function
			time += Time.deltaTime * t;
			for (int i = 0; i < steleSet.Length; i++) steleSet[i].material.SetColor("_Color",Color.Lerp(startColor, endColor , time));

			yield return null;
		}
	}
	
	/// <summary>
	/// Same fade as ColorChangeStele, applied to the energy renderers.
	/// </summary>
	public IEnumerator ColorChange (Color startColor, Color endColor, float timer) {
		float t = (1 / timer);
		float time = 0.0f; //this is what we'll be manipulating to change color
		
		while (time < 1){ //this is the color changing function
			time += Time.deltaTime * t;
			for (int i = 0; i < energyColor.Length; i++) energyColor[i].material.SetColor("_Color",Color.Lerp(startColor, endColor , time));

			yield return null;
		}
	}
	
}
