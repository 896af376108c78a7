/*
 * Shows or hides the mystery object icon and its "x N" count, reading GameClass.mysteryObjects
 * each time Show or Hide runs; the HUD starts hidden.
 */
using UnityEngine;

[System.Serializable]
public class MysteryObjHUD : MonoBehaviour
		{
		public GameObject mysteryObj;
		public GameObject mysteryNumberObj;
		public TextMesh mysteryNumber;
		
		public virtual void Start (){
				Hide ();
				}


		public virtual void Hide (){
				mysteryObj.SetActive (false);
				mysteryNumber.text = "x " + GameClass.mysteryObjects.ToString();
				mysteryNumberObj.SetActive (false);
				}

		public virtual void Show (){
				mysteryObj.SetActive (true);	
				mysteryNumber.text = "x " + GameClass.mysteryObjects.ToString();
				mysteryNumberObj.SetActive (true);
				}
		}
