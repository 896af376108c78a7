/*
 * Spins the transform about its local up axis at speed degrees per second.
 */
using System;

[Serializable]
public class CloudRotate : UnityEngine.MonoBehaviour
{
	public float speed = 0f;
	public UnityEngine.Transform thisTransform = null;
	public CloudRotate() {}
	public virtual void Update() => thisTransform.Rotate((UnityEngine.Vector3.up * UnityEngine.Time.deltaTime) * speed);
}
