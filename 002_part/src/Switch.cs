using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Switch : MonoBehaviour
{
    public GameObject[] objCollection;

    public GameObject[] objTarget;

    public bool triggerActivation = true;

    public bool deactivateAtStart = true;

    public bool alsodeactivate;

    public bool checkForEmpty;

    public bool sendActivationMessage;

    public bool sendActivateObj;

    public bool sendDeactivateObj;

    public bool isActivated = true;

    public virtual void Start()
    {
        objCollection = new GameObject[transform.childCount];
        int childNumber = default(int);
        System.Collections.IEnumerator iterator0 = UnityRuntimeServices.GetEnumerator(transform);
        while (iterator0.MoveNext())
        {
            Transform child = (Transform) iterator0.Current;
            objCollection[childNumber++] = (GameObject) ((Component) child.transform).gameObject;
        }
        if (deactivateAtStart)
        {
            isActivated = false;
            int i = default(int);
            for (i = 0; i < objCollection.Length; i++)
            {
                GameObject targetObj = (GameObject) objCollection[i];
                if ((bool) (UnityEngine.Object) targetObj)
                {
                    if (sendDeactivateObj) targetObj.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
                    targetObj.SetActive(false);
                }
            }
        }
        if (checkForEmpty) InvokeRepeating("CheckForEmpty", (float) 0, (float) 1);
    }

    public virtual void OnTriggerEnter2D(Collider2D trigger)
    {
        if (triggerActivation)
        {
            int i = default(int);
            for (i = 0; i < objCollection.Length; i++)
            {
                GameObject targetObj = (GameObject) objCollection[i];
                if ((bool) (UnityEngine.Object) targetObj)
                {
                    targetObj.SetActive(true);
                    if (sendActivateObj) targetObj.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public virtual void OnTriggerExit2D(Collider2D trigger)
    {
        bool condition0 = true;
        if (triggerActivation && alsodeactivate == condition0)
        {
            int i = default(int);
            for (i = 0; i < objCollection.Length; i++)
            {
                GameObject targetObj = (GameObject) objCollection[i];
                if ((bool) (UnityEngine.Object) targetObj)
                {
                    if (sendDeactivateObj) targetObj.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
                    targetObj.SetActive(false);
                }
            }
        }
    }

    public virtual void CheckForEmpty()
    {
        int numCount = 0;
        int i = default(int);
        for (i = 0; i < objCollection.Length; i++)
        {
            if ((GameObject) objCollection[i] == (UnityEngine.Object) null)
            {
                numCount++;
                if (numCount == objCollection.Length && sendActivationMessage)
                {
                    int j = default(int);
                    for (j = 0; j < objTarget.Length; j++)
                    {
                        GameObject targetObj = (GameObject) objTarget[j];
                        if ((bool) (UnityEngine.Object) targetObj)
                        {
                            targetObj.gameObject.SendMessage("Activate", SendMessageOptions.RequireReceiver);
                        }
                    }
                    sendActivationMessage = false;
                }
            }
        }
    }

    public virtual void Activate()
    {
        int i = default(int);
        for (i = 0; i < objCollection.Length; i++)
        {
            GameObject targetObj = (GameObject) objCollection[i];
            if ((bool) (UnityEngine.Object) targetObj)
            {
                targetObj.SetActive(true);
                if (sendActivateObj) targetObj.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public virtual void Deactivate()
    {
        int i = default(int);
        for (i = 0; i < objCollection.Length; i++)
        {
            GameObject targetObj = (GameObject) objCollection[i];
            if ((bool) (UnityEngine.Object) targetObj)
            {
                if (sendDeactivateObj) targetObj.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
                targetObj.SetActive(false);
            }
        }
    }

    public virtual void ChangeDirection()
    {
        if (isActivated)
        {
            Deactivate();
            isActivated = false;
        }
        else
        {
            Activate();
            isActivated = true;
        }
    }

    public virtual void Main()
    { }
}
