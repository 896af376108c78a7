/*
 * Runs a switch with two states. A hit fades the energy light from off to on and plays "Open",
 * then toggles every door by sending ChangeDirection. The hit can also play an AudioSource and
 * schedule Revert to toggle the doors back. A StateSaver value of 1 restores the lit state on
 * load.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DoorSwitchMechanicalTwoPos : MonoBehaviour
{
	public Transform[] doorCollection;

	public bool changeOneTime;

	public bool changed;

	public bool timedSwitch;

	public float timer;

	public bool playAudio;

	public Renderer energyColor;

	public Color colorOn;

	public Color colorOff;

	public float colorTime;

	public Animation actor;

	public StateSaver linkToStateSaver;

	public virtual void Start()
	{
		energyColor.material.SetColor("_Color", colorOff);
		if (this.transform.GetComponent(typeof(StateSaver)))
		{
			linkToStateSaver = (StateSaver)this.transform.GetComponent(typeof(StateSaver));
			// Only state 1 counts as switched. The doors are not messaged here, and further hits
			// are blocked only when changeOneTime is set.
			if (linkToStateSaver.state == 1)
			{
				actor.Play("Done");
				energyColor.material.SetColor("_Color", colorOn);
				if (changeOneTime)
				{
					changed = true;
				}
			}
		}
	}

	public virtual IEnumerator DoDamage(int damage)
	{
		// Without changeOneTime, changed stays false, so every hit toggles the doors again.
		if (!changed)
		{
			if (timedSwitch)
			{
				Invoke("Revert", timer);
			}
			if (playAudio)
			{
				((AudioSource)GetComponent(typeof(AudioSource))).Play();
			}
			if (changeOneTime)
			{
				changed = true;
			}
			// The state is saved before the fade and the door toggle happen.
			if (linkToStateSaver)
			{
				linkToStateSaver.SaveState(1);
			}
			actor.Play("Open");
			yield return StartCoroutine_Auto(ColorChange(colorOff, colorOn));
			// The doors toggle only after the fade ends, colorTime seconds after the hit.
			Door();
		}
	}

	public virtual void Revert()
	{
		Door();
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
