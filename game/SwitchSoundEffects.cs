/*
 * Plays every assigned AudioSource when a 3D trigger is entered and, if alsodeactivate is set,
 * stops them on exit. It handles only 3D physics trigger events, not 2D ones.
 */
using System;
using UnityEngine;

[Serializable]
public class SwitchSoundEffects : MonoBehaviour
{
    public AudioSource[] audioEffects;

    public bool alsodeactivate;

    public virtual void OnTriggerEnter(Collider trigger)
    {
        for (int j = 0; j < audioEffects.Length; j++)
        {
            AudioSource sfx = audioEffects[j];
            // Empty slots are skipped.
            if (sfx) sfx.Play();
        }
    }

    public virtual void OnTriggerExit(Collider trigger)
    {
        if (alsodeactivate)
        {
            for (int j = 0; j < audioEffects.Length; j++)
            {
                AudioSource sfx = audioEffects[j];
                if (sfx) sfx.Stop();
            }
        }
    }

    public virtual void Main()
    { }
}
