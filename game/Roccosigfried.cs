/*
 * Pulses an object's colour between two values and keeps its body in check. PingPong over duration
 * gives lerp from 0 to 1 and back. Underwater, upForce is added every frame.
 */
using UnityEngine;

[System.Serializable]
public class Roccosigfried: MonoBehaviour
{
public Color colorStart = Color.red;
public Color colorEnd = Color.green;
public float duration = 1.0F;
public Renderer rend;
public float lerp;

public int explosionMax;
public int  explosionCount;

public Vector2 upForce;

public Vector3 v;
public float vMagnitude;
public float maxVelocity;
public float sqrMaxVelocity;

public Rigidbody2D thisRigidbody;
public EnemyScript linkToEnemyScript;

	
public virtual void  Start (){
		sqrMaxVelocity = maxVelocity * maxVelocity;
	}

public virtual void  Update (){
		lerp = Mathf.PingPong(Time.time, duration) / duration;
		rend.material.color = Color.Lerp(colorStart, colorEnd, lerp);
		if (linkToEnemyScript.isUnderWater)
			linkToEnemyScript.thisRigidbody.AddForce(new Vector2(upForce.x, upForce.y), ForceMode2D.Force);
	}

public virtual void  LateUpdate (){
		v = thisRigidbody.velocity;
		vMagnitude = v.magnitude;
		// Squared magnitudes avoid a square root. With maxVelocity 10 (square 100), a velocity of
		// (8, 8) has square 128 and is scaled to about (7.07, 7.07).
		if (v.sqrMagnitude > sqrMaxVelocity)
			thisRigidbody.velocity = (v.normalized * maxVelocity);
	}
	
public virtual void  Main (){
	}
}
