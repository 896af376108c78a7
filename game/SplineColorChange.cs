/*
 * Swings two RageSpline fill colors back and forth; each lerp runs 0→1→0 over twice its colorTime.
 * A zero time skips that color and avoids division by zero. With colorTime 2, at time 3 the lerp
 * is 0.5.
 */
using UnityEngine;

[System.Serializable]
public class SplineColorChange : MonoBehaviour
{
    public RageSpline spline;
 	public float colorTime_1;
	public Color color1_Start;
	public Color color1_End;
 	public float colorTime_2;
	public Color color2_Start;
	public Color color2_End;
	public float lerp_1;
	public float lerp_2;
	
	void Update(){
		if (colorTime_1 != 0) {
			lerp_1 = Mathf.PingPong(Time.time, colorTime_1) /colorTime_1;   			
			spline.SetFillColor1 (Color.Lerp (color1_Start, color1_End, lerp_1));
		}
		
		if (colorTime_2 != 0) {
			lerp_2 = Mathf.PingPong(Time.time, colorTime_2) /colorTime_2;   			
			spline.SetFillColor2 (Color.Lerp (color2_Start, color2_End, lerp_2));
		}
	}
}
