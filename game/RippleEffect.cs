/*
 * On each pool spawn, fades _RefractionIntensity from startValue to 0 over rippleTime seconds;
 * with rippleTime 0.5, it is half startValue after 0.25 s.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RippleEffect : MonoBehaviour {

	public float rippleTime;
	public float startValue;
	public Renderer obj;

	void Awake(){

	}

	void OnSpawned(){
		StartCoroutine(ChangeRipple());
	}

	public IEnumerator ChangeRipple(){
		var rate = 1.0f/rippleTime;
		var i = 0.0f;
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			obj.material.SetFloat("_RefractionIntensity", Mathf.Lerp(startValue, 0, i));
			if(i >= 1){
				yield break;				
			}
			yield return null;
		}
	}

}
