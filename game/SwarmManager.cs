/*
 * When SaveClass already has keyName, Start disables the active zones and power cylinder, moves
 * the swarm to a fixed local position and sends it FugaEnded.
 */
using UnityEngine;

[System.Serializable]
public class SwarmManager : MonoBehaviour {

	public string keyName;
	
	public GameObject[] activeZones;

	public GameObject swarmObj;

	public GameObject powerCylinder;
	
	public void Start () {
		if(SaveClass.Check(keyName) ) {
			for (int a = 0; a < activeZones.Length; a++) activeZones[a].SetActive(false);
			powerCylinder.SetActive(false);
			swarmObj.transform.localPosition = new Vector3(524,177.2f,0);
			swarmObj.SendMessage("FugaEnded");
		}
	}
	
}
