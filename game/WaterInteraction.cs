using UnityEngine;

/// <summary>
/// This component has no fields and no logic; adding it changes nothing in play.
/// </summary>
[System.Serializable]
public class WaterInteraction : MonoBehaviour {
	
	
	
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
}
