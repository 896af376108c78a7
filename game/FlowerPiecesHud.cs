/*
 * Starts with every flower piece hidden. Show turns on all outline pieces, and the full pieces
 * from index 0 through bigFlowerCount; empty array slots are skipped.
 */
using UnityEngine;

[System.Serializable]
public class FlowerPiecesHud : MonoBehaviour
		{

		public GameObject[] flowersPieces;
		public GameObject[] flowersPiecesFull;

		public virtual void Start(){
				Hide ();
				}


		public virtual void Hide(){
				for (int x = 0; x < flowersPieces.Length; x++) {
						if (flowersPieces [x]) {
								flowersPieces [x].SetActive (false);
								}
						}
				for (int i = 0; i < flowersPiecesFull.Length; i++) {
						if (flowersPiecesFull [i]) {
								flowersPiecesFull [i].SetActive (false);
								}
						}
				}

		public virtual void Show(){
				// The bound is inclusive, so a bigFlowerCount of 2 lights full pieces 0, 1 and 2.
				for (int i = 0; i <= GameClass.bigFlowerCount; i++) {
						if (flowersPiecesFull [i]) {
								flowersPiecesFull [i].SetActive (true);
								}
						}
				for (int x = 0; x < flowersPieces.Length; x++) {
						if (flowersPieces [x]) {
								flowersPieces [x].SetActive (true);
								}
						}
				}
		}
