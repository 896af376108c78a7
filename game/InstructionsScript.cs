/*
 * Toggles on-screen instruction objects by platform: on PSP2 only the third entry is used,
 * elsewhere the first two. They start hidden, and the array needs at least three entries because
 * every method indexes it directly.
 */
using UnityEngine;

[System.Serializable]
public class InstructionsScript : MonoBehaviour
		{
		public GameObject[] instruction;
		
		public virtual void Start (){
				Hide ();
				}

		/// <summary>
		/// Hides all three entries regardless of platform.
		/// </summary>
		public virtual void HideAll (){
				instruction [0].SetActive (false);
				instruction [1].SetActive (false);
				instruction [2].SetActive (false);
				}

		public	virtual void Hide (){
				if (Application.platform == RuntimePlatform.PSP2) {
						instruction [2].SetActive (false);
						} else {
								instruction [0].SetActive (false);
								instruction [1].SetActive (false);
								}
				}

		public	virtual void Show (){
				if (Application.platform == RuntimePlatform.PSP2) {
						instruction [2].SetActive (true);
						} else {
								instruction [0].SetActive (true);
								instruction [1].SetActive (true);
								}
				}
		}
