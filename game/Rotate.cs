/*
 * Each frame it turns the object 5 degrees per second about its own x axis and 5 about world up.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class Rotate : MonoBehaviour
{

	// Update is called once per frame
	public virtual void  Update (){
	transform.Rotate (Vector3.right * 5 * Time.deltaTime );
	transform.Rotate (Vector3.up * 5 * Time.deltaTime, Space.World);
	}
}
