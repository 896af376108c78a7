/*
 * Tints the first material of this object's renderer from one colour to another, then destroys the
 * object. Start waits one second, then fades colorStart to colorEnd over 3 seconds, unless the
 * saved NewStart is 1.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FadeScript : MonoBehaviour
{
	public Color colorStart;
	public Color colorEnd;
	public float duration;
	public float lerp;
	public bool fadeIn;

	public FadeScript()
	{
		colorStart = Color.red;
		colorEnd = Color.yellow;
		duration = 0.5f;
	}

	public virtual IEnumerator Start()
	{
		if (SaveClass.GetInt("NewStart") == 1)
		{
			// Destroy takes effect at the end of the frame, so this coroutine ends with the object
			// during the wait.
			UnityEngine.Object.Destroy(gameObject);
		}
		yield return new WaitForSeconds(1f);
		StartCoroutine_Auto(ColorLerp(colorStart, colorEnd, 3f));
	}

	public virtual IEnumerator ColorLerp(Color startColor, Color endColor, float time)
	{
		float i = 0f;
		float rate = 1f / time;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			((Renderer)GetComponent(typeof(Renderer))).materials[0].color = Color.Lerp(startColor, endColor, i);
			if (!(i >= 1f))
			{
				yield return null;
			}
		}
		// FadeIn and FadeOut also end here, so either one removes the object after one second.
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void FadeIn()
	{
		StartCoroutine_Auto(ColorLerp(colorStart, colorEnd, 1f));
	}

	public virtual void FadeOut()
	{
		StartCoroutine_Auto(ColorLerp(colorEnd, colorStart, 1f));
	}
}
