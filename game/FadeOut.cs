/*
 * Slides this object on its local x axis as a screen cover. Awake parks it at (0, 0, 20),
 * OpenCamera moves it 65 units right of its current spot, and CloseCamera returns it to the park
 * position. Each move takes about 0.67 seconds at rate 1.5.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FadeOut : MonoBehaviour
{
	public Transform thisTransform;

	public virtual void Awake()
	{
		thisTransform = transform;
		thisTransform.localPosition = new Vector3(0f, 0f, 20f);
	}

	public virtual IEnumerator OpenCamera()
	{
		Vector3 start = thisTransform.localPosition;
		Vector3 end = thisTransform.localPosition + 65f * Vector3.right;
		float i = 0f;
		float rate = 1.5f;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			// Slerp interpolates direction and length, so the path arcs rather than running
			// straight.
			thisTransform.localPosition = Vector3.Slerp(start, end, i);
			if (!(i >= 1f))
			{
				yield return null;
			}
		}
	}

	public virtual IEnumerator CloseCamera()
	{
		Vector3 start = thisTransform.localPosition;
		Vector3 end = new Vector3(0f, 0f, 20f);
		float i = 0f;
		float rate = 1.5f;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			thisTransform.localPosition = Vector3.Slerp(start, end, i);
			if (!(i >= 1f))
			{
				yield return null;
			}
		}
	}
}
