/*
 * Exposes AggiornaCommand, which takes a string and does nothing with it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CommandText : MonoBehaviour
{
	public virtual void AggiornaCommand(string comando)
	{
	}

	public virtual void Main()
	{
	}
}
