using UnityEngine;

/*
 * Name: Begin
 * Features: Determines Normal or Demo Mode
 */

[System.Serializable]
public class Begin : MonoBehaviour {

	void Start () {
		// Demo builds start from their own loader scene.
		if(!LanleLia.Demo.DemoManager.demo_mode)Application.LoadLevelAsync("FirstLoader");
		else Application.LoadLevelAsync("FirstLoaderDemo");
	}

}
