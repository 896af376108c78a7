using UnityEngine;

// The game's level list: SceneManager takes it as allLevels for the map zones (named after the levels)
// and the visited/completed statistics. The scene may set its own list; the default holds the levels
// the game's files name (night variants share their day level's map zone, so they are not listed).
[System.Serializable]
public class ReadSceneNames : MonoBehaviour {
	
	/// <summary>
	/// A value saved in the scene replaces this whole array; editing the default changes only
	/// objects that never overrode it.
	/// </summary>
	public string[] scenes = new string[] {
		"1_0", "1_1", "1_2", "1_3", "1_4", "1_5", "1_6boss", "1_HUB", "1_Teleport",
		"2_HUB_A", "2_HUB_B", "2_3", "2_5", "2_6boss", "2_Teleport",
		"3_1", "3_Tree", "3_5boss", "3_Teleport",
		"4_1", "4_2", "SECRET", "FinalFight"
	};
}
