using System;
using UnityEngine;

[Serializable]
public class RandomizeParticle : MonoBehaviour 
{
	// Use this for initialization
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
