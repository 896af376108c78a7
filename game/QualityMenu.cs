/*
 * Draws an immediate-mode GUI column with one button per quality level name. Clicking a button
 * applies that level by index, including expensive changes.
 */
using System;
using UnityEngine;

[Serializable]
public class QualityMenu : MonoBehaviour
{
	public virtual void OnGUI()
	{
		string[] names = QualitySettings.names;
		
		GUILayout.BeginVertical();
		for(var i = 0; i < names.Length; i++)
		{
				if(GUILayout.Button(names[i]))
				{
					QualitySettings.SetQualityLevel(i, true);
				}
		}
		
		GUILayout.EndVertical();
	}
}
