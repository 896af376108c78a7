/*
 * Start and Update are empty, so the component adds no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnPoint : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
