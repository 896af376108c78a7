/*
 * Provides empty Punch, ShieldBlast, Sbuffo and EndIdle handlers, so those calls arrive here and
 * have no effect.
 */
using UnityEngine;

public class FilippodonReceiver : MonoBehaviour {
	public Filippodon linkToFilippodon;
	public ParticleSystem particleMove;

	public virtual void Punch ()
	{
	}

	public virtual void ShieldBlast ()
	{
	}

	public virtual void Sbuffo ()
	{
	}

	public virtual void EndIdle ()
	{
	}

	public virtual void Main () {
	
	}
}
