/*
 * Shows the sign object whose index equals the saved integer under checkParam.
 */
using System;
using UnityEngine;

[Serializable]
public class Mattonella : MonoBehaviour
{
	public GameObject[] signs;
	
	public string checkParam;
	
	public virtual void Start()
	{
		signs[SaveClass.GetInt(checkParam)].SetActive(true);
	}
}
