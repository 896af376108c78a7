/*
 * Scrolls the _Refraction texture vertically by elapsed time times scrollSpeed.
 */
using UnityEngine;

[System.Serializable]
public class HeatEffect : MonoBehaviour {
	
public  Renderer  mat  ;			
public  float  scrollSpeed  ;		
	void  Start  (){
	}
	
	void  Update  (){
		mat.material.SetTextureOffset ("_Refraction", new Vector2(0, Time.time * scrollSpeed));
	}
}
