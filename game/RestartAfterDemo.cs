/*
 * Ends the demo. Start destroys the parent of the player object, waits two seconds and shows a
 * pulsing skip prompt. After that, the first touch or key press restores control and time scale,
 * stops the music and loads the demo main menu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RestartAfterDemo : MonoBehaviour {
	public bool activated;
	private GameObject PlayerObj;
	public CanvasGroup skipTextCanvasGroup;
	public float starSpeed;
	
    public virtual IEnumerator Start (){
		GameObject PlayerObjInScene = GameObject.Find("Player");
		Destroy(PlayerObjInScene.transform.parent.gameObject);	
		yield return new WaitForSeconds(2.0f);
		activated = true;
		skipTextCanvasGroup.gameObject.SetActive(true);				
	}
	
	public virtual void Update (){	
	
		// The alpha swings between 0 and 0.5, completing starSpeed cycles per second.
		skipTextCanvasGroup.alpha = ((Mathf.Sin(2 * Mathf.PI * Time.time * starSpeed) + 1) * 0.25f);

		if (Input.touchCount > 0 || Input.anyKeyDown) {
			if (activated == true){
				// Clearing the flag makes the menu load run only once.
				activated = false;
				GameClass.controlDisabled = false;
				Time.timeScale = 1;
 			 	GameObject.Find("BackgroundMusic(Clone)").SendMessage("Exit");
			  	Application.LoadLevel("MainMenuDemo");		
			}
		}	
	}
}
