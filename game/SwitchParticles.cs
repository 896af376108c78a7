/*
 * Plays the particle systems found under each direct child while a 2D trigger is entered. If
 * alsodeactivate is set, it clears and stops them on exit. All of them start stopped.
 */
using System;
using UnityEngine;

[Serializable]
public class SwitchParticles : MonoBehaviour
{
    public ParticleSystem[] objCollection;

    public bool alsodeactivate;

    public virtual void Start()
    {
        objCollection = new ParticleSystem[transform.childCount];
        int childNumber = 0;
        foreach (Transform child in transform)
        {
            // Each child contributes the first system on itself or its descendants. Children
            // without one leave a null slot, which the loops skip.
            objCollection[childNumber++] = (ParticleSystem) child.gameObject.GetComponentInChildren(typeof(ParticleSystem));
        }
        for (int j = 0; j < objCollection.Length; j++)
        {
            ParticleSystem part = objCollection[j];
            if (part) part.Stop(true);
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D trigger)
    {
        for (int j = 0; j < objCollection.Length; j++)
        {
            ParticleSystem part = objCollection[j];
            if (part) part.Play(true);
        }
    }

    public virtual void OnTriggerExit2D()
    {
        if (alsodeactivate)
        {
            for (int j = 0; j < objCollection.Length; j++)
            {
                ParticleSystem part = objCollection[j];
                if (part)
                {
                    // Clearing before stopping removes live particles at once instead of letting
                    // them finish their lifetimes.
                    part.Clear(true);
                    part.Stop(true);
                }
            }
        }
    }

    public virtual void Main()
    { }
}
