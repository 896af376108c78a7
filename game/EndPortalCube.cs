/*
 * Plays the attached legacy Animation when Activate is called.
 */
using UnityEngine;

public class EndPortalCube : MonoBehaviour
{
	public Animation anim;

	public virtual void Activate ()
	{
		anim.Play();
	}


	public virtual void DisableObj ()
	{

	}

	public virtual void Main ()
	{

	}

}
