/*
 * Opens a door by animation and a colour fade of the energy renderers, then frees the passage by
 * disabling its collider. Start restores the open look when the saved state is 1. OpenDoor is the
 * animated path, and it does not write to the StateSaver itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TeleportDoor : MonoBehaviour
{
	public Animation doorAnim;
	public ParticleSystem doorParticle;
	public GameObject doorCollider;
	public AudioSource doorOpenAudio;
	public Renderer[] energyColor;
	public Color colorOn;
	public Color colorOff;
	public float colorTime;
	public StateSaver linkToStateSaver;

	public virtual void Start()
	{
		if (linkToStateSaver.state == 1) {
			ColorSet(colorOn);
			doorAnim.Play("Opened");
			doorParticle.Play();
			doorCollider.SetActive(false);
		}
	}

	public virtual IEnumerator OpenDoor()
	{
		StartCoroutine(ColorChange(colorOff, colorOn, colorTime));
		doorAnim.Play("Open");
		// CompleteOthers holds Opened back until Open has finished, so the door then stays in its
		// open pose.
		doorAnim.PlayQueued("Opened", QueueMode.CompleteOthers);
		doorOpenAudio.Play();
		// For the first second the collider still blocks the passage while the door animates.
		yield return new WaitForSeconds(1f);
		doorParticle.Play();
		doorCollider.SetActive(false);
	}

	public virtual void ColorSet(Color setColor)
	{
		for (int i = 0; i < energyColor.Length; i++)
			energyColor[i].material.SetColor("_Color", setColor);
	}

	/// <summary>
	/// t advances by deltaTime / timer each frame. For example, with timer 2 at 60 fps it grows
	/// about 0.0083 per frame and reaches 1 after roughly 120 frames. Color.Lerp clamps t, so an
	/// overshoot on the last frame still leaves endColor.
	/// </summary>
	public virtual IEnumerator ColorChange(Color startColor, Color endColor, float timer)
	{
		float rateOfChange = 1f / timer;
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * rateOfChange;
			for (int i = 0; i < energyColor.Length; i++)
				energyColor[i].material.SetColor("_Color", Color.Lerp(startColor, endColor, t));
			yield return null;
		}
	}

	public virtual void Main()
	{
	}
}
