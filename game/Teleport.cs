/*
 * Opens a teleport gate and unlocks its linked TeleportScript. The first trigger contact saves
 * state 1 and plays a timed opening sequence. Start uses a saved state of 1 to jump straight to
 * the opened look through TeleportOpen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Teleport : MonoBehaviour
{
	public GameObject teleportObj;
	public GameObject teleportObjOpened;
	public GameObject teleportMesh;
	public Animation teleportAnim;
	public ParticleSystem teleportParticleOne;
	public ParticleSystem teleportParticleTwo;
	public AudioSource audioOpen;
	public AudioSource audioLoop;
	public bool opened;
	public TeleportScript linkToTeleport;
	public StateSaver linkToStateSaver;

	public virtual void Start()
	{
		// Only the closed model shows until TeleportOpen swaps the two objects.
		teleportObjOpened.SetActive(false);
		if (linkToStateSaver.state == 1) {
			opened = true;
			TeleportOpen();
		}
	}

	public virtual IEnumerator OnTriggerEnter2D()
	{
		if (!opened) {
			if (linkToStateSaver)
				linkToStateSaver.SaveState(1);
			audioOpen.Play();
			// Set before the first yield, so another contact during the timed sequence finds the
			// gate open and does nothing.
			opened = true;
			teleportAnim.Play("Open");
			yield return new WaitForSeconds(1f);
			teleportMesh.SendMessage("LightOpen");
			yield return new WaitForSeconds(1f);
			audioLoop.Play();
			teleportParticleOne.Play();
			teleportParticleTwo.Play();
			yield return new WaitForSeconds(0.5f);
			// The linked teleport becomes usable 2.5 s after contact (1 + 1 + 0.5).
			linkToTeleport.opened = true;
		}
	}

	/// <summary>
	/// Instant opening used when restoring a saved gate: it swaps models and sends LightOpened
	/// instead of playing the animation and LightOpen.
	/// </summary>
	public virtual void TeleportOpen()
	{
		audioLoop.Play();
		teleportObj.SetActive(false);
		teleportObjOpened.SetActive(true);
		opened = true;
		linkToTeleport.opened = true;
		teleportMesh.SendMessage("LightOpened");
		teleportParticleOne.Play();
		teleportParticleTwo.Play();
	}

	public virtual void Main()
	{
	}
}
