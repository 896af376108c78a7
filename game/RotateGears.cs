/*
 * Each frame it copies a target's rotation and negates z unless inverse is set, so this gear turns
 * against the target.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class RotateGears : MonoBehaviour
{
	Transform trans;
	public Transform target;
	public bool inverse;



	// Use this for initialization
	public virtual void  Start () {
		trans = (Transform)GetComponent(typeof(Transform));
	}
	
	// Update is called once per frame
	public virtual void  Update (){

		if(inverse == false)
			{
				trans.eulerAngles = target.eulerAngles;
				Vector3 angles = trans.eulerAngles;
				// For example, a target at z 30 leaves this gear at -30, which Unity stores as
				// 330.
				angles.z *= -1;
				trans.eulerAngles = angles;
			}




		else
			{
			trans.eulerAngles = target.eulerAngles;

			}
	}
}
