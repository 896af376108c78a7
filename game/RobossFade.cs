using UnityEngine;

public class RobossFade : MonoBehaviour {

	//Link to Boss with script

	//Grab default color for all objects that are faded


	public Material defaultMaterial;
	public Color defaultColor;
	public Roboss_Receiver_CS linkToScript;

	//Eye Fade
    Color lerpedColorEye;
	public float eyeTimer;
	public float eyeTime = 1f;

	// Use this for initialization
	void Start () {

		eyeTimer = 0f;
		defaultColor = defaultMaterial.color;
	}
	
	// Update is called once per frame
	void Update () {
				
			if (linkToScript.life == 0)
		{
			DeactivateEye();
		}

	}

	//Lerps faded color made
	void DeactivateEye ()
	{
		// Reaches black after 1/eyeTime seconds, e.g. 1 second at eyeTime 1. Lerp clamps, so it
		// stays black after that.
		lerpedColorEye = Color.Lerp(defaultColor, Color.black, eyeTimer * eyeTime);
		// Only the second material slot is tinted.
		GetComponent<MeshRenderer>().materials[1].color = lerpedColorEye;
		eyeTimer += Time.deltaTime;
	}
}
