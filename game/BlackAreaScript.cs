/*
 * Each ChangeDirection call flips opening and tells the PaguChan object, found by name in Start,
 * that it has entered or left the black area.
 */
using UnityEngine;

[System.Serializable]
public class BlackAreaScript : MonoBehaviour {
	
	
	public bool opening;
	public Transform paguChan;
	public PaguChan linkToPaguChan;

	public void Start () {
		paguChan = GameObject.Find("PaguChan").GetComponent("Transform") as Transform;
		linkToPaguChan = GameObject.Find("PaguChan").GetComponent("PaguChan") as PaguChan;
	}

	public void ChangeDirection(){
		if(opening == true){
			opening = false;
			linkToPaguChan.OutOfBlack();
		}
		else if(opening == false){
			opening = true;
			linkToPaguChan.InBlack();
		}
	}
}
