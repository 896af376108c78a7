/*
 * Destroys its object at Start when the StateSaver state is nonzero (with isDifferentFromZero) or
 * equals isNumber.
 */
using System;
using UnityEngine;

[Serializable]
public class StateSwitcher : MonoBehaviour
{
	public bool isDifferentFromZero;
	public int isNumber;
	public StateSaver linkToStateSaver;
	
	public virtual void Start()
	{
		// Without a StateSaver on this object, the inspector-assigned link is used.
		if(transform.GetComponent(typeof(StateSaver)))
		{
			linkToStateSaver = transform.GetComponent(typeof(StateSaver)) as StateSaver;
		}
		
		if ((isDifferentFromZero && linkToStateSaver.state != 0) || (!isDifferentFromZero && linkToStateSaver.state == isNumber))
		{
			Destroy(gameObject);
		}
	}
}
