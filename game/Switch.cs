/*
 * Turns this object's direct children on and off as one group. Start collects the children into
 * objCollection and may hide them. Trigger enter and exit, Activate, Deactivate and
 * ChangeDirection all walk that collection, optionally forwarding Activate or Deactivate messages
 * to each child. With checkForEmpty set, a once-per-second poll sends Activate to each objTarget,
 * a single time, after every collected child has been destroyed.
 */
using System;
using UnityEngine;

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
        // This replaces any collection set in the inspector. Only direct children are gathered,
        // and inactive children are included.
        objCollection = new GameObject[transform.childCount];
        int childNumber = 0;
        foreach (Transform child in transform)
        {
            objCollection[childNumber++] = child.gameObject;
        }
        if (deactivateAtStart)
        {
            // isActivated otherwise starts true, so ChangeDirection's first call still toggles
            // correctly.
            isActivated = false;
            for (int i = 0; i < objCollection.Length; i++)
            {
                GameObject targetObj = objCollection[i];
                if (targetObj)
                {
                    // The message is sent while the object is still active, because SendMessage
                    // does not reach inactive objects. For the same reason, activation calls
                    // SetActive before sending.
                    if (sendDeactivateObj) targetObj.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
                    targetObj.SetActive(false);
                }
            }
        }
        if (checkForEmpty) InvokeRepeating("CheckForEmpty", 0f, 1f);
    }

    public virtual void OnTriggerEnter2D(Collider2D trigger)
    {
        if (triggerActivation)
        {
            for (int i = 0; i < objCollection.Length; i++)
            {
                GameObject targetObj = objCollection[i];
                if (targetObj)
                {
                    targetObj.SetActive(true);
                    if (sendActivateObj) targetObj.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public virtual void OnTriggerExit2D(Collider2D trigger)
    {
        if (triggerActivation && alsodeactivate)
        {
            for (int i = 0; i < objCollection.Length; i++)
            {
                GameObject targetObj = objCollection[i];
                if (targetObj)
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
        for (int i = 0; i < objCollection.Length; i++)
        {
            // Destroyed objects compare equal to null, so this counts children that are gone. With
            // no children the loop never runs and nothing fires.
            if (objCollection[i] == null)
            {
                numCount++;
                if (numCount == objCollection.Length && sendActivationMessage)
                {
                    for (int j = 0; j < objTarget.Length; j++)
                    {
                        GameObject targetObj = objTarget[j];
                        if (targetObj)
                        {
                            // RequireReceiver logs an error if a target has no Activate method.
                            targetObj.gameObject.SendMessage("Activate", SendMessageOptions.RequireReceiver);
                        }
                    }
                    // Cleared so the targets are told only once, although the poll keeps running.
                    sendActivationMessage = false;
                }
            }
        }
    }

    public virtual void Activate()
    {
        for (int i = 0; i < objCollection.Length; i++)
        {
            GameObject targetObj = objCollection[i];
            if (targetObj)
            {
                targetObj.SetActive(true);
                if (sendActivateObj) targetObj.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public virtual void Deactivate()
    {
        for (int i = 0; i < objCollection.Length; i++)
        {
            GameObject targetObj = objCollection[i];
            if (targetObj)
            {
                if (sendDeactivateObj) targetObj.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
                targetObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Flips between the two states, keeping isActivated in step with what was last applied.
    /// </summary>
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
