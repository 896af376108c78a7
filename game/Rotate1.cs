using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class Rotate1 : MonoBehaviour
{

	// Update is called once per frame
	public virtual void  Update (){
	// Spins around local z at 10 degrees per second, independent of frame rate.
	transform.Rotate (Vector3.forward * 10 * Time.deltaTime );
	}
}
