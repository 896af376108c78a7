/*
 * Fades a CanvasGroup overlay. FadeIn lowers alpha from 1 to 0, the FadeOut variants raise it from
 * 0 to 1 over 1, 24 or 2.5 seconds, and Hide clears it at once. Each starter first stops running
 * coroutines, so the newest fade wins and owns the shared i and rate fields.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FadeEffect : MonoBehaviour
{
	private float i;
	private float rate;

	public virtual IEnumerator ColorLerp(bool fadeIn, float time)
	{
		if (fadeIn)
		{
			((CanvasGroup)GetComponent(typeof(CanvasGroup))).alpha = 1f;
			i = 1f;
			rate = -1f / time;
			// i overshoots past 0 on the last step, so alpha is snapped to 0 after the loop.
			while (i > 0f)
			{
				i += Time.deltaTime * rate;
				((CanvasGroup)GetComponent(typeof(CanvasGroup))).alpha = i;
				if (!(i <= 0f))
				{
					yield return null;
				}
			}
			((CanvasGroup)GetComponent(typeof(CanvasGroup))).alpha = 0f;
			yield break;
		}
		((CanvasGroup)GetComponent(typeof(CanvasGroup))).alpha = 0f;
		i = 0f;
		rate = 1f / time;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			((CanvasGroup)GetComponent(typeof(CanvasGroup))).alpha = i;
			if (!(i >= 1f))
			{
				yield return null;
			}
		}
		((CanvasGroup)GetComponent(typeof(CanvasGroup))).alpha = 1f;
	}

	public virtual void FadeIn()
	{
		StopAllCoroutines();
		StartCoroutine_Auto(ColorLerp(true, 1f));
	}

	public virtual void FadeOut()
	{
		StopAllCoroutines();
		StartCoroutine_Auto(ColorLerp(false, 1f));
	}

	public virtual void FadeOutEnd()
	{
		StopAllCoroutines();
		StartCoroutine_Auto(ColorLerp(false, 24f));
	}

	public virtual void FadeOutRoboss()
	{
		StopAllCoroutines();
		StartCoroutine_Auto(ColorLerp(false, 2.5f));
	}

	public virtual void Hide()
	{
		((CanvasGroup)GetComponent(typeof(CanvasGroup))).alpha = 0f;
	}
}
