/*
 * Pulses the planet canvas each frame and loads the main menu when done.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerMapperSetup : MonoBehaviour {
    public CanvasGroup planetCanvasGroup;

    public float starSpeed;

    public void DoneButton ()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene ("MainMenu");
	}

    public void Update()
    {
		// Alpha cycles between 0 and 0.5 once every 1/starSpeed seconds.
		planetCanvasGroup.alpha = (Mathf.Sin (2 * Mathf.PI * Time.time * starSpeed) + 1) / 4;
    }
}
