using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

/// <summary>
/// This component has no behaviour; Start and Update are empty.
/// </summary>
[System.Serializable]
public class RepelShot : MonoBehaviour
{
	// Use this for initialization
	public virtual void  Start (){
	
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	
	}
}
