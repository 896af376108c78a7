using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SwitchParticles : MonoBehaviour
{
    public ParticleSystem[] objCollection;

    public bool alsodeactivate;

    public virtual void Start()
    {
        objCollection = new ParticleSystem[transform.childCount];
        int childNumber = default(int);
        System.Collections.IEnumerator iterator0 = UnityRuntimeServices.GetEnumerator(transform);
        while (iterator0.MoveNext())
        {
            Transform child = (Transform) iterator0.Current;
            objCollection[childNumber++] = (ParticleSystem) ((Component) child.transform).gameObject.GetComponentInChildren(typeof(ParticleSystem));
        }
        int j = default(int);
        for (j = 0; j < objCollection.Length; j++)
        {
            ParticleSystem part = (ParticleSystem) objCollection[j];
            if ((bool) (UnityEngine.Object) part) part.Stop(true);
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D trigger)
    {
        int j = default(int);
        for (j = 0; j < objCollection.Length; j++)
        {
            ParticleSystem part = (ParticleSystem) objCollection[j];
            if ((bool) (UnityEngine.Object) part) part.Play(true);
        }
    }

    public virtual void OnTriggerExit2D()
    {
        bool condition0 = true;
        if (alsodeactivate == condition0)
        {
            int j = default(int);
            for (j = 0; j < objCollection.Length; j++)
            {
                ParticleSystem part = (ParticleSystem) objCollection[j];
                if ((bool) (UnityEngine.Object) part)
                {
                    part.Clear(true);
                    part.Stop(true);
                }
            }
        }
    }

    public virtual void Main()
    { }
}
