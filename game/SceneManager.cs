/*
 * Sets up each level scene. Awake records the first visit to the level in the current slot, which
 * raises the zone count and, for levels that are not night levels, the game percentage. It then
 * counts objects tagged Collectables to set the level's completed flag, loads the visited and
 * completed flags for every scene name, and creates the player from the prefab if no "PlayerObj"
 * exists yet. Start reports the zone count, initialises the player and the pause menu, and may
 * show the HUD hint. Collected is called once per pickup and updates the completed flag.
 */
using UnityEngine;
using LanleLia;
using LanleLia.Demo;
using LanleLia.Save;
using LanleLia.Utility;

[System.Serializable]
public class SceneManager : MonoBehaviour {
	
	public bool reloadOnDead; //reset from start or spawn point
	public int secretNumber; //how many secrets to find for the current level
	public int presenceValue;
	public string currentLevel;
	
	public string[] allLevels;
	public int[] levelVisited;
	public int[] levelCompleted;
	
	public GameObject[] collectables;
	
	public ReadSceneNames linktoReadSceneNames;
	
	public GameObject tempCamera;
	
	public GameObject PlayerObj;
	public GameObject PlayerObjInScene;
	public bool showHUDHint; 	
		
	public virtual void Awake (){
		
		reloadOnDead = true;		
			
		tempCamera.SetActive(false);
		currentLevel = Application.loadedLevelName;
		
		allLevels = linktoReadSceneNames.scenes;
		
		LanleLiaManager.presenceManagerInstance.SetDataPresence(presenceValue);
		
		// A visited value of 0 marks the first entry into the level in this slot; it is set to 1
		// below, so the block runs once per level per slot.
		if (SaveClass.GetInt(currentLevel+"visited")==0){
			GameClass.zoneDiscovered++;
			GameClass.SaveZoneDiscovered();
			OnScreenLog.Add("Scoperta nuova zona: "+GameClass.zoneDiscovered);
			if (currentLevel=="1_1") 
				showHUDHint = true;
			if (currentLevel.Contains("night")==false)
			{
				GameClass.AddGamePercentage(0.7f);
			}
			SaveClass.SetInt(currentLevel+"visited", 1);
		} 
		
		collectables = GameObject.FindGameObjectsWithTag("Collectables");
		// secretNumber starts as the number of tagged objects present when the scene loads.
		secretNumber = collectables.Length;  
		
		if (secretNumber==0) {
			SaveClass.SetInt(currentLevel+"completed", 1);
			// Completing a night level also marks its day counterpart: "1_1night" also writes
			// "1_1completed".
			if (currentLevel.Contains("night")) SaveClass.SetInt(currentLevel.Replace("night","")+"completed", 1);
		} else {
			SaveClass.SetInt(currentLevel+"completed", 0);
		}

		LoadStatistics(); 
	
		
		//Check and, if needed, Instantiate the player object.
		if (!GameObject.Find("PlayerObj")) {
			var PlayerObjCopy = Object.Instantiate(PlayerObj);
			// Instantiate adds "(Clone)" to the name, so renaming the copy lets the Find above
			// detect it on later scene loads.
			PlayerObjCopy.name = "PlayerObj";	
		} 
	}
	
	public virtual void Start (){
		
		OnScreenLog.Add("Mando zone scoperte : "+GameClass.zoneDiscovered);
		LanleLiaManager.statsManagerInstance.SendZoneDiscovered(GameClass.zoneDiscovered);
		
	
		// Start relies on an object named "Player" existing, whether it came from the scene or
		// from the copy made in Awake.
		PlayerObjInScene = GameObject.Find("Player");
		
		PlayerObjInScene.SendMessage("Initialise");
		
		GameObject.Find("PauseMenu").SendMessage("Initialise");
		
		if (showHUDHint)
			((PlayerController)PlayerObjInScene.GetComponent(typeof(PlayerController))).ShowPowerUpHint("HUD");
	}
	
	public virtual void BackToMain (){
 		 GameObject.Find("BackgroundMusic(Clone)").SendMessage("Exit");
		
		// Destroying the parent of Player removes the whole player hierarchy before the menu
		// loads.
		Destroy(PlayerObjInScene.transform.parent.gameObject);
		
		if (DemoManager.demo_mode == true)
			Application.LoadLevel("MainMenuDemo");
		else
		  	Application.LoadLevel("MainMenu");
	}
	
	public virtual void Collected (){
		secretNumber--;
		// If the count is already 0, a call takes it to -1 and writes completed as 0.
		if (secretNumber==0) {
			SaveClass.SetInt(currentLevel+"completed", 1);
			if (currentLevel.Contains("night")) SaveClass.SetInt(currentLevel.Replace("night","")+"completed", 1);
		} else {
			SaveClass.SetInt(currentLevel+"completed", 0);
		}
		
		LoadStatistics();

	}
	
	public virtual void LoadStatistics ()
	{
		
		// Both arrays are rebuilt on every call, and each index lines up with allLevels.
		levelVisited =  new int[allLevels.Length];
		levelCompleted =  new int[allLevels.Length];
		
		for (int i = 0; i < allLevels.Length; i++)
		{
				levelVisited[i] = SaveClass.GetInt(allLevels[i]+"visited");
				levelCompleted[i] = SaveClass.GetInt(allLevels[i]+"completed");
		}
	}
}
