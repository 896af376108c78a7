/*
 * Writes the saved superflower total out of 4 and the mystery object count out of 6 into the text
 * at Start.
 */
using UnityEngine;

[System.Serializable]
public class EndDemoCount : MonoBehaviour
		{
		public TextMesh mysteryText;
		public virtual void Start ()
				{
				mysteryText.text = "SECRETS FOUND:\nSUPERFLOWERS =  " + GameClass.bigFlowerTotal.ToString() + " / 4\n" + "MISTERYOBJECTS =  " + GameClass.mysteryObjects.ToString() + " / 6";
				}
		}
