/*
 * Sends the player back through BarrelBack when this trigger is entered while cantMove is set.
 */
using System;

[Serializable]
public class BarrelRevert : UnityEngine.MonoBehaviour
{
	public PlayerController linktoPlayerController = null;
	public UnityEngine.Transform thisTransform = null;
	public BarrelRevert() {}
	public virtual void Awake() => thisTransform = (UnityEngine.Transform)GetComponent(typeof(UnityEngine.Transform));
	/// <summary>
	/// Looks up the object named Player at Start, so that object must exist in the scene by then.
	/// </summary>
	public virtual void Start() => linktoPlayerController = (PlayerController)UnityEngine.GameObject.Find("Player").GetComponent("PlayerController");
	public virtual void OnTriggerEnter2D()
	{
		if (linktoPlayerController.cantMove)
		{
			linktoPlayerController.BarrelBack();
		}
	}
}
