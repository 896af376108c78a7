/*
 * Sends Activate to finalShield the first time any 2D collider enters the trigger. The activated
 * flag blocks later entries.
 */
using UnityEngine;

[System.Serializable]
public class EndFight : MonoBehaviour
{
	public GameObject finalShield;

	public bool activated;
	public EndFight()
	{
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		if (!activated)
		{
			activated = true;
			finalShield.SendMessage("Activate");
		}
	}

	public virtual void Main()
	{
	}
}
