/*
 * Runs a wheel switch with four positions. Each DoDamage call moves wheelPosition one step from 1
 * to 4, and Rotate turns the wheel 90 degrees per step. Reaching position 4 fades the light on and
 * toggles every door through Door. A hit at position 4 resets the wheel to 1 unless changeOneTime
 * is set. An optional StateSaver stores the position and restores it in Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DoorSwitchMechaSimple : MonoBehaviour
{
	public Transform[] doorCollection;

	public bool changeOneTime;

	public bool changed;

	public bool timedSwitch;

	public float timer;

	public int wheelStartPosition;

	public Transform wheelPart;

	public int wheelPosition;

	public bool isRotating;

	public float rotationTime;

	public Renderer energyColor;

	public Color colorOn;

	public Color colorOff;

	public float colorTime;

	public Animation actor;

	public StateSaver linkToStateSaver;
	public DoorSwitchMechaSimple()
	{
	}

	public virtual void Start()
	{
		// A saved nonzero state overrides the inspector start value, because 0 means nothing has
		// been saved.
		wheelPosition = wheelStartPosition;
		energyColor.material.SetColor("_Color", colorOff);
		if (this.transform.GetComponent(typeof(StateSaver)))
		{
			linkToStateSaver = (StateSaver)this.transform.GetComponent(typeof(StateSaver));
			if (linkToStateSaver.state != 0)
			{
				wheelPosition = linkToStateSaver.state;
			}
		}
		// The positions map to wheel angles: 1=270, 2=180, 3=90 and 4=0. Any other value leaves
		// the wheel where it was placed. Position 4 restores the lit colour and the open animation
		// without calling Door.
		switch (wheelPosition)
		{
			case 1:
				wheelPart.eulerAngles = new Vector3(0, 0, 270);
				break;
			case 2:
				wheelPart.eulerAngles = new Vector3(0, 0, 180);
				break;
			case 3:
				wheelPart.eulerAngles = new Vector3(0, 0, 90);
				break;
			case 4:
				wheelPart.eulerAngles = new Vector3(0, 0, 0);
				energyColor.material.SetColor("_Color", colorOn);
				actor.Play("Opened");
				break;
		}
	}

	public virtual IEnumerator DoDamage(int damage)
	{
		if (!isRotating)
		{
			switch (wheelPosition)
			{
				case 1:
					// The position is incremented before rotating so that Rotate sees the new
					// value. The step from 3 to 4 is what triggers the door handling at the end of
					// Rotate.
					wheelPosition++;
					yield return StartCoroutine_Auto(Rotate(270, 180));
					break;
				case 2:
					wheelPosition++;
					yield return StartCoroutine_Auto(Rotate(180, 90));
					break;
				case 3:
					wheelPosition++;
					yield return StartCoroutine_Auto(Rotate(90, 0));
					break;
				case 4:
					if (!(changeOneTime))
					{
						actor.Play("Open");
						yield return StartCoroutine_Auto(ColorChange(colorOn, colorOff));
						// The position is set to 1 before rotating, so Rotate's check for position
						// 4 fails and the doors are not toggled. The end angle of -90 matches
						// position 1's angle of 270.
						wheelPosition = 1;
						yield return StartCoroutine_Auto(Rotate(0, -90));
					}
					break;
			}
			// This runs after the awaited coroutines finish, so the settled position is saved.
			if (linkToStateSaver)
			{
				linkToStateSaver.SaveState(wheelPosition);
			}
		}
	}

	public virtual void Revert()
	{
		Door();
	}

	public virtual IEnumerator Rotate(float rotateFrom, float rotateTo)
	{
		isRotating = true;
		// Progress i grows by deltaTime/rotationTime each frame. For example, a rotationTime of
		// 0.5 with 0.02 s frames adds 0.04 per frame, taking about 25 frames. Lerp clamps i at 1,
		// so the wheel ends exactly on rotateTo.
		float rate = 1 / rotationTime;
		float i = 0;
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			float angle = Mathf.Lerp(rotateFrom, rotateTo, i);
			Vector3 angles = wheelPart.eulerAngles;
			angles.z = angle;
			wheelPart.eulerAngles = angles;
			if (!(i >= 1.0f)) yield return null;
		}
		if (wheelPosition == 4)
		{
			if (timedSwitch)
			{
				// Revert sends ChangeDirection again after timer seconds, which flips the doors
				// back.
				Invoke("Revert", timer);
			}
			actor.Play("Open");
			yield return StartCoroutine_Auto(ColorChange(colorOff, colorOn));
			Door();
			changed = true;
		}
		isRotating = false;
	}

	public virtual IEnumerator ColorChange(Color startColor, Color endColor)
	{
		float rate = 1 / colorTime;
		float i = 0;
		Color finalColor = new Color();
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			finalColor = Color.Lerp(startColor, endColor, i);
			energyColor.material.SetColor("_Color", finalColor);
			if (!(i >= 1.0f)) yield return null;
		}
	}

	public virtual void Door()
	{
		for (int i = 0; i < doorCollection.Length; i++)
		{
			var newDoor = doorCollection[i];
			if (newDoor)
			{
				newDoor.SendMessage("ChangeDirection");
			}
		}
	}

	public virtual void Main()
	{
	}
}
