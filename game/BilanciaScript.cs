/*
 * Implements a scale for a weights puzzle. Trigger enter and exit keep paired lists of each
 * PesiScript's rigidbody and script. UpdatePesi, run every 0.2 s from Start, marks slow weights as
 * resting and sums their values. When the sum equals pesiTot, the indicator slides toward
 * indicatoreEnd; otherwise it slides back toward indicatoreStart. The indicatoreinPos flag stops a
 * move from restarting, and a running move aborts when the opposite one starts. EndPuzzle pins the
 * indicator at the end and stops further updates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BilanciaScript : MonoBehaviour {
	
	public PesiScript tempPesiScript;
	/// <summary>
	/// pesiRigidBody and pesiScript are read by the same index, so every add and remove must stay
	/// paired.
	/// </summary>
	public List<Rigidbody2D> pesiRigidBody = new List<Rigidbody2D>();
	public List<PesiScript> pesiScript = new List<PesiScript>();
	public List<PesiScript> pesiSuBilancia = new List<PesiScript>();
	public float velLimit;
	public float sum;
	public EnigmaPesi enigmaManager;
	public float waitTime;
	public bool pesiChanged;
	public float pesiTot;
	public float indicatoreTimer;
	public Transform indicatoreTrans;
	public Vector3 indicatoreStart;
	public Vector3 indicatoreEnd;
	public bool indicatoreinPos;
	public bool puzzleDone;

	public void Start () {
		InvokeRepeating("UpdatePesi",0,0.2f);
	}
	
	public void OnTriggerEnter2D(Collider2D _collider){
		tempPesiScript= (_collider.GetComponent(typeof(PesiScript)) as PesiScript);
		if(tempPesiScript != null){
			pesiRigidBody.Add(_collider.GetComponent(typeof(Rigidbody2D)) as Rigidbody2D);
			pesiScript.Add(_collider.GetComponent(typeof(PesiScript)) as PesiScript);
		}
	}
	
	public void OnTriggerExit2D(Collider2D _collider){
		tempPesiScript= (_collider.GetComponent(typeof(PesiScript)) as PesiScript);
		if(tempPesiScript != null){
			(_collider.GetComponent(typeof(PesiScript)) as PesiScript).isOnBilancia = false;
			pesiRigidBody.Remove(_collider.GetComponent(typeof(Rigidbody2D)) as Rigidbody2D);
			pesiScript.Remove(_collider.GetComponent(typeof(PesiScript)) as PesiScript);
		}
	}
	
	public void UpdatePesi(){
		if(!puzzleDone){
			sum = 0;
			for(int i = 0; i < pesiRigidBody.Count; i++){
				// Because sqrMagnitude is compared, velLimit is a squared speed: 0.01 means speeds
				// below 0.1. Once marked, a weight keeps counting until it exits.
				if(pesiRigidBody[i].velocity.sqrMagnitude < velLimit)pesiScript[i].isOnBilancia = true;
			}
			for(int i = 0; i < pesiRigidBody.Count; i++){
				if(pesiScript[i].isOnBilancia)sum += pesiScript[i].val;		
			}
			
			// This uses exact equality. For example, weights of 2 and 3 resting with pesiTot 5
			// start IndicatoreOk.
			if(sum == pesiTot && !indicatoreinPos) StartCoroutine(IndicatoreOk(indicatoreTimer));
			else if(sum != pesiTot && indicatoreinPos)StartCoroutine(IndicatoreNo(indicatoreTimer));
		}
	}
	
	public IEnumerator IndicatoreOk (float timer) {
		indicatoreinPos = true;
		// With timer 0.5, rate is 2, so i reaches 1 in about 0.5 s. Lerping from the current y
		// lets a reversed move continue from where the last one stopped.
		float rate = 1.0f/timer;
		float i = 0.0f;
		float startPos = indicatoreTrans.localPosition.y;
		while (i < 1.0f) {
			// The move aborts if IndicatoreNo has cleared the flag in the meantime.
			if(!indicatoreinPos) yield break;
			i += Time.deltaTime * rate;
			Vector3 pos = indicatoreTrans.localPosition;
			pos.y = Mathf.Lerp(startPos, indicatoreEnd.y, i);
			indicatoreTrans.localPosition = pos;
			if(i >= 1.0f) break;
			yield return null;
		}
	}
	
	public IEnumerator IndicatoreNo (float timer) {
		indicatoreinPos = false;
		float rate = 1.0f/timer;
		float i = 0.0f;
		float startPos = indicatoreTrans.localPosition.y;
		while (i < 1.0f) {
			// The move aborts if IndicatoreOk has set the flag again.
			if(indicatoreinPos) yield break;
			i += Time.deltaTime * rate;
			Vector3 pos = indicatoreTrans.localPosition;
			pos.y = Mathf.Lerp(startPos, indicatoreStart.y, i);
			indicatoreTrans.localPosition = pos;
			if(i >= 1.0f) break;
			yield return null;
		}
	}
	
	public void EndPuzzle(){
		puzzleDone = true;
		Vector3 pos = indicatoreTrans.localPosition;
		pos.y = indicatoreEnd.y;
		indicatoreTrans.localPosition = pos;
		sum = pesiTot;
	}
	


}
