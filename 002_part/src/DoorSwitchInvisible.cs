using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DoorSwitchInvisible : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
