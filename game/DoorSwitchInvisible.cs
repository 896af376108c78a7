/*
 * An empty component; its Start, Update and Main do nothing.
 */
using System;
using UnityEngine;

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
