/*
 * Relays Spawn to the assigned spawner object as a SpawnNow message.
 */
using UnityEngine;

public class AnimationSpawner : MonoBehaviour
{

	public GameObject spawner;

	public virtual void Spawn ()
	{
		spawner.SendMessage ("SpawnNow");
	}


	public virtual void Main ()
	{
	}
}
