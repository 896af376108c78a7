/*
 * Shows or hides a key icon and its "x N" count, refreshing the text from GameClass.doorKeys on
 * every Hide, Show and UpdateNumber call; the HUD starts hidden.
 */
using UnityEngine;

[System.Serializable]
public class KeysHud : MonoBehaviour
		{
		public GameObject key;
		public GameObject keyNumberObj;
		public TextMesh keyNumber;
		
		public virtual void Start ()
				{
				Hide ();
				}

		public virtual void Hide (){
				key.SetActive (false);	
				keyNumber.text = "x " + GameClass.doorKeys;
				keyNumberObj.SetActive (false);
				}

		public virtual void Show (){
				key.SetActive (true);	
				keyNumber.text = "x " + GameClass.doorKeys;
				keyNumberObj.SetActive (true);
				}

		public	virtual void UpdateNumber (){
				keyNumber.text = "x " + GameClass.doorKeys;
				}
	}
