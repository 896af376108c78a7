/*
 * Picks a platform-specific text for a TextMesh at Start, then pulses its color between two values
 * every frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ChangeTextColor : MonoBehaviour
{
	public TextMesh thisText;

	public string textPSVita;

	public string textPS4;

	public float colorTime;

	public Color colorStart;

	public Color colorEnd;

	public float lerp;

	public bool dontChange;

	public virtual void Start()
	{
		if (!this.dontChange)
		{
			// Windows editor and player builds show the PS Vita text as well.
			if (Application.platform == UnityEngine.RuntimePlatform.PSP2 || Application.platform == UnityEngine.RuntimePlatform.WindowsEditor || Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
			{
				this.thisText.text = this.textPSVita;
			}
			else if (Application.platform == UnityEngine.RuntimePlatform.PS4)
			{
				this.thisText.text = this.textPS4;
			}
		}
	}

	public virtual void Update()
	{
		// PingPong rises and falls between 0 and colorTime, so lerp runs from 0 to 1 and back;
		// with colorTime 2 at time 3, lerp is 0.5.
		this.lerp = Mathf.PingPong(Time.time, this.colorTime) / this.colorTime;
		this.thisText.color = Color.Lerp(this.colorStart, this.colorEnd, this.lerp);
	}

	public virtual void Main()
	{
	}
}
