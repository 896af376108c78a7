/*
 * Freezes the game with time scale 0, shows the pause menu over the map, and lets the pad choose
 * between resume and the main menu. Update polls input only while paused, and it still runs at
 * time scale 0 because it is called every frame. Unpausing restores time first and clears the
 * paused flags a frame later.
 */
using UnityEngine;
using System.Collections;
using LanleLia;
using LanleLia.Controller;

[System.Serializable]
public class PauseMenu : MonoBehaviour {
	
	public bool paused;
	public GameObject menu;
	public Map linkToMap;
	public int selected; //0 resume, 1 main menu
	
	public virtual void Initialise () {
		paused = false;
		GameClass.paused = false;
		selected = 0;
		if(menu) menu.SetActive(false);
	}
	
	public virtual void Pause () {
		paused = true;
		GameClass.paused = true;
		Time.timeScale = 0;
		selected = 0;
		GameClass.OnGamePaused();
		if(menu) menu.SetActive(true);
		linkToMap.ShowPause();
		linkToMap.ShowMap();
		linkToMap.StopAllCoroutines(); // the map's opening runs on game time, stopped while paused: it stands as MapAnimation leaves it
		// Forces the map's end state by hand: map y scale 1, the TV line flattened, chromatic
		// aberration 0 and the effect off.
		linkToMap.map.localScale = new Vector3(linkToMap.map.localScale.x, 1, linkToMap.map.localScale.z);
		linkToMap.tvLine.localScale = new Vector3(365, 0, 1.5f);
		linkToMap.tvEffect.chromaticAberration = 0;
		linkToMap.tvEffect.enabled = false;
	}
	
	public virtual IEnumerator UnPause () {
		if(menu) menu.SetActive(false);
		linkToMap.Hide();
		Time.timeScale = 1;
		// The paused flags stay set through the resume frame and clear on the next one.
		yield return null;
		paused = false;
		GameClass.paused = false;
	}
	
	public virtual void Update () {
		if(!paused) return;
		ControllerManager pad = LanleLiaManager.controllerManagerInstance;
		// Stick up past 0.5 picks resume and down past -0.5 picks main menu; in between the choice
		// stays.
		if(pad.LeftStick().y > 0.5f) selected = 0;
		if(pad.LeftStick().y < -0.5f) selected = 1;
		if(pad.TriggeredCrossButton()) {
			if(selected == 0) StartCoroutine(UnPause());
			else BackToMain();
		}
	}
	
	public virtual void BackToMain () {
		linkToMap.Hide();
		// timeScale is global and would stay 0 in the next scene, so it is restored before
		// leaving.
		Time.timeScale = 1;
		paused = false;
		GameClass.paused = false;
		((SceneManager)FindObjectOfType(typeof(SceneManager))).BackToMain();
	}
}
