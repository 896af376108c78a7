/*
 * Awake reads a saved value for each name in paramsName, keyed by the scene name without "night".
 * Start destroys the object if any value is nonzero (with isDifferentFromZero) or equals isNumber.
 */
using System;
using UnityEngine;

[Serializable]
public class StateSwitcherMultiParam : MonoBehaviour
{
	public bool isDifferentFromZero;
	public int isNumber;
	public string[] paramsName;
	public int[] paramsVal;
	
	public virtual void Awake()
	{
		paramsVal = new int[paramsName.Length];
		
		for (int j = 0; j < paramsName.Length; j++)
		{
			paramsVal[j] = SaveClass.GetInt(Application.loadedLevelName.Replace("night", string.Empty)+paramsName[j]);
		}
	}
	
	public virtual void Start()
	{
		for (int j = 0; j < paramsName.Length; j++)
		{
			if ((isDifferentFromZero && paramsVal[j] != 0) || (!isDifferentFromZero && paramsVal[j] == isNumber))
			{
				Destroy(gameObject);
				break;
			}
		}
	}
}
