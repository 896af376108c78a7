/*
 * On the first 2D trigger contact it launches the linked screamer. The launched flag stops later
 * contacts from launching it again.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class ScreamerActivator : MonoBehaviour
{
	public ScreamerEnemy linkToScreamer;
	public bool launched;

	public virtual void  OnTriggerEnter2D (){

		if(launched == false)
			{
				launched = true;
				StartCoroutine(linkToScreamer.Launch ());
			}
	
	}
}
