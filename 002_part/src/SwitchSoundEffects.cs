using System;
using UnityEngine;

[Serializable]
public class SwitchSoundEffects : MonoBehaviour
{
    public AudioSource[] audioEffects;

    public bool alsodeactivate;

    public virtual void OnTriggerEnter(Collider trigger)
    {
        int j = default(int);
        for (j = 0; j < audioEffects.Length; j++)
        {
            AudioSource sfx = audioEffects[j];
            if (sfx) sfx.Play();
        }
    }

    public virtual void OnTriggerExit(Collider trigger)
    {
        if (alsodeactivate)
        {
            int j = default(int);
            for (j = 0; j < audioEffects.Length; j++)
            {
                AudioSource sfx = audioEffects[j];
                if (sfx) sfx.Stop();
            }
        }
    }

    public virtual void Main()
    { }
}
