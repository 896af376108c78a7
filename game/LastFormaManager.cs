/*
 * At scene start, if the save has LastFormaWokeUp set to 1, hides the live LastForma object and
 * shows its dead version.
 */
using UnityEngine;
using System;

[Serializable]
public class LastFormaManager : MonoBehaviour {
	public GameObject	lastForma;
	public GameObject	lastFormaDead;
	
	
	public virtual void Start () {
		if (SaveClass.GetInt("LastFormaWokeUp") == 1)
		{
			this.lastForma.SetActive(false);
			this.lastFormaDead.SetActive(true);
		}
	}
}
