/*
 * Runs the ending once something enters its trigger. It unlocks trophies, cross-fades the credit
 * panels in order, fades the screen out and returns to the main menu. GameClass.ending 2 also
 * shows lastForma and unlocks a second trophy. The fades are coroutines that lerp a CanvasGroup
 * alpha, and Activate starts them in parallel and paces the panels with fixed waits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LanleLia;
using LanleLia.Utility;

public class EndGame : MonoBehaviour
{
	public bool activated;
	// Credits
	public ScrollRect credits_scrollRect;
	public CanvasGroup[] creditsCanvasGroup;
	public Text credits_text;
	public bool scroll;
	public float fadeVel;
	public float fadeTime;
	public float endTiming;
	// Links
	public SceneManager linktoSceneManager;
	public CameraScript linkToMainCameraScript;
	// Private Links
	public FadeEffect linktoFadeOut;
	public GameObject lastForma;

	
	// Use this for initialization
	public virtual void Start ()
	{
		// Requires an object named Fadeout with a FadeEffect when Start runs.
		linktoFadeOut = (FadeEffect)GameObject.Find("Fadeout").GetComponent("FadeEffect");
		if(GameClass.ending == 2)
			lastForma.SetActive(true);
	}

	public virtual void OnTriggerEnter2D ()
	{
		// activated keeps later contacts from restarting the sequence.
		if (!activated) {
			activated = true;
			StartCoroutine (Activate ());
		}

	}

	public virtual IEnumerator Activate ()
	{
		// Sblocco Platino
		LanleLiaManager.trophyManagerInstance.UnlockTrophy(1);
		if(GameClass.ending == 2)		// Sblocco Platino Pacifista
			LanleLiaManager.trophyManagerInstance.UnlockTrophy(2);
		StartCoroutine (FadeIn (creditsCanvasGroup [0], fadeVel));
		yield return new WaitForSeconds (3.0f);
		// Each panel fades out as the next fades in. With four panels the loop finishes 3 + 3*5 =
		// 18 seconds after the start, and endTiming follows.
		for (int i = 1; i < creditsCanvasGroup.Length; i++) {
			StartCoroutine (FadeOut (creditsCanvasGroup [i - 1], fadeVel));
			StartCoroutine (FadeIn (creditsCanvasGroup [i], fadeVel));
			yield return new WaitForSeconds (5.0f);
		}

		yield return new WaitForSeconds (endTiming);
		linktoFadeOut.FadeOutEnd();
		// BackToMain runs 26 seconds after FadeOutEnd starts.
		yield return new WaitForSeconds (26f);
		linktoSceneManager.BackToMain();
	}

	#region Canvasgroup Stuff

	public virtual IEnumerator FadeIn (CanvasGroup tempGroup, float rate)
	{
		float i = 0f;
		while (i < 1f) {
			// rate is in inverse seconds, so rate 0.5 reaches full alpha after 2 seconds. Lerp
			// clamps i, so an overshoot on the last frame still gives exactly 1 or 0.
			i += (Time.deltaTime * rate);
			tempGroup.alpha = Mathf.Lerp (0.0f, 1f, i);
			if (i >= 1)
				break;
			yield return null;

		}
	}

	public virtual IEnumerator FadeOut (CanvasGroup tempGroup, float rate)
	{
		float i = 0f;
		while (i < 1f) {
			i += (Time.deltaTime * rate);
			tempGroup.alpha = Mathf.Lerp (1f, 0.0f, i);
			if (i >= 1)
				break;
			yield return null;

		}
	}

	#endregion

	public virtual void Main ()
	{

	}

}
