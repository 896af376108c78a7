/*
 * Puts the attached Rigidbody to sleep as soon as the object wakes.
 */
using System;
using UnityEngine;

[Serializable]
public class StartRigidSleep : MonoBehaviour
{
	public virtual void Awake()
	{
		(GetComponent(typeof(Rigidbody)) as Rigidbody).Sleep();
	}
}
