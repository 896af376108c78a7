/*
 * Deactivates its GameObject at Start when GameClass.qualitySettings is 0.
 */
using System;
using UnityEngine;

[Serializable]
public class QualityTurnOffObject : MonoBehaviour
{
	public virtual void Start()
	{
		if(GameClass.qualitySettings == 0)
		{
			this.gameObject.SetActive(false);
		}
	}
}
