/*
 * An empty component; Start, Update and Main have no code.
 */
using System;
using UnityEngine;

[Serializable]
public class Test : MonoBehaviour
{
	public void Start ()
	{
	}



	public void Update ()
	{
	}



	public void Main ()
	{
	}
}
