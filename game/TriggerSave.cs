/*
 * Writes val under keyName through SaveClass each time something enters this trigger.
 */
using UnityEngine;
using List=System.Collections.Generic;
[System.Serializable]
public class TriggerSave : MonoBehaviour
{

	public string keyName;
	public int val;

	public virtual void OnTriggerEnter2D()
	{
		SaveClass.SetInt(keyName, val);
	}
}
