/*
 * Counts number down by one every frame and shows it on the TextMesh as eight hexadecimal digits,
 * tinted red.
 */
using UnityEngine;
using List=System.Collections.Generic;

[System.Serializable]
public class Timer : MonoBehaviour
{
	public int number;
	public string @string;
	
	public virtual void Start()
	{
		((Renderer)GetComponent(typeof(Renderer))).material.color= Color.red;
	}
	
	public virtual void Update()
	{
		number --;
		((TextMesh)GetComponent(typeof(TextMesh))).text = number.ToString("X8");
	}
}
