/*
 * Starts the swarm's retreat once: the first collider tagged Player that enters sets started and
 * sends StopFollow to swarmObj, and later entries do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class SwarmStart : MonoBehaviour
{
    public Animation SwarmAnim;

    public bool started;

    public string animName;

    public GameObject swarmObj;

    public virtual void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.CompareTag("Player") && !started)
        {
            started = true;
            swarmObj.SendMessage("StopFollow", SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void Main()
    { }
}
