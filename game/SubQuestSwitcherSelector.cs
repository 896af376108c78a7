/*
 * Hides both switch models in Awake, then shows the mechanical one for step 1 and the Maya one for
 * higher steps; other steps show neither.
 */
using UnityEngine;

[System.Serializable]
public class SubQuestSwitcherSelector : MonoBehaviour {

	public int subQuestStep;

	public GameObject mysterySwitchMechanical;
	public GameObject mysterySwitchMaya;
	
	public void Awake () {
		mysterySwitchMechanical.SetActive(false);
		mysterySwitchMaya.SetActive(false);
		
		if (subQuestStep == 1) mysterySwitchMechanical.SetActive(true);
		else if (subQuestStep > 1) mysterySwitchMaya.SetActive(true);
	}
	
}
