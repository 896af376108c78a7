/*
 * Adds 3 to the game percentage through GameClass when called.
 */
using System;

[Serializable]
public class AddGamePercent : UnityEngine.MonoBehaviour
{
	public virtual void AddGamePercentage() => GameClass.AddGamePercentage(3f);
}
