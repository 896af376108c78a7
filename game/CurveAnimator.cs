using UnityEngine ;

/** 
 * Animates Text Objects such as GUI on Screen
 */

public class CurveAnimator : MonoBehaviour {
	public AnimationCurve curve;
	public float amplitude;
	public Vector2 speed;
	private float t = 0;
	private float initY;
	private float amplitudeHalf;
	private Transform thisTransform;
	private Vector3 pos;

	/**
	 * Init
	 */
	public virtual void Start () {
		thisTransform=transform;
		initY= transform.localPosition.y;
		// Set only here, so a later ChangeAmplitude keeps the old centring offset.
		amplitudeHalf = amplitude / 2;
	}
	
	/**
	 * Evaluate curve and set values
	 * */ 
	public virtual void Update () {
		pos=thisTransform.localPosition;
		pos.x+=speed.x*Time.deltaTime;
		t+=Time.deltaTime*speed.y;
		// C# % keeps the sign, so a negative speed.y leaves t in (-1, 0].
		t %=1;
		// Centres the swing on initY: with amplitude 2, a curve value of 0 gives -1 and 1 gives
		// +1.
		pos.y=initY+((curve.Evaluate(t)*amplitude)-amplitudeHalf);
		thisTransform.localPosition=pos;
	} //End Update

	/**
	 * Change Speed of curve (x,y)
	 * */
	public virtual void ChangeSpeed ( Vector2 val ){
		speed=val;
	}
	/**
	 * Change the amplitude of curve (up/down)
	 * */
	public virtual void ChangeAmplitude ( float val ){
		amplitude=val;
	}
	/**
	 * Change the curve 
	 * */
	public virtual void ChangeCurve ( AnimationCurve val ){
		curve=val;
	}
}
