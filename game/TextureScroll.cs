/*
 * Scrolls the _Texture offset by elapsed time times scrollSpeed.
 */
using UnityEngine;

[System.Serializable]
public class TextureScroll : MonoBehaviour {
	
	public Vector2 scrollSpeed;													
	public Renderer rend;	
	public Vector2 offset;														
	public float rnd;															
	
	void Awake(){
		// A random vertical change per copy keeps copies from scrolling in step.
		scrollSpeed.y += Random.Range(-0.3f, 0.3f);								
	}
	
	
	void Update (){
		offset = new Vector2 (Time.time * scrollSpeed.x, Time.time * scrollSpeed.y);  	
		rend.material.SetTextureOffset ("_Texture", offset);  											
	}
}
