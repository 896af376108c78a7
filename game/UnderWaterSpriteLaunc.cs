/*
 * Any trigger entry sends "Launch" to targetObj, and it is no error if no component there handles
 * it.
 */
using UnityEngine;

[System.Serializable]
public class UnderWaterSpriteLaunc : MonoBehaviour {
	public GameObject targetObj;
	
	public void OnTriggerEnter()
	{
		targetObj.SendMessage("Launch",SendMessageOptions.DontRequireReceiver);
	}
}
