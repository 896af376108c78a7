using System;
using UnityEngine;
using UnityScript.Lang;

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
