/*
 * Sets the time scale to 1 and the fixed step to 0.016 s, clears the player's bombs and frees
 * unused assets and garbage. It then loads, asynchronously, the level named by the "Level" key in
 * SaveClass.
 */
using UnityEngine;

[System.Serializable]
public class Flushandload : MonoBehaviour
{
	private PlayerController linktoPlayerController;

	public virtual void Start() 
	{
		Time.timeScale=1f;
		Time.fixedDeltaTime = 0.016f*Time.timeScale;
		
		linktoPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		linktoPlayerController.KillBombs();
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		Time.timeScale=1f;
		Time.fixedDeltaTime = 0.016f*Time.timeScale;
		
		Application.LoadLevelAsync(SaveClass.GetString("Level"));
	}

	public virtual void Main() {}
}
