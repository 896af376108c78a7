using System.Collections;
using UnityEngine;

// On the teleport's mesh (Teleport, TeleportLostForest: teleportMesh): its light opens with the pad, or is already open.
[System.Serializable]
public class TeleportReceiver : MonoBehaviour
{
	public Color lightClosed;
	public Color lightOpen;
	public float openTime;

	public virtual IEnumerator LightOpen ()
	{
		Material mat = (GetComponent(typeof(Renderer)) as Renderer).material;
		float i = 0.0f;
		while (i < 1.0f) {
			// openTime is the fade length in seconds. Color.Lerp clamps, so the final overshoot
			// lands exactly on lightOpen.
			i += Time.deltaTime / openTime;
			mat.color = Color.Lerp(lightClosed, lightOpen, i);
			yield return null;
		}
	}

	public virtual void LightOpened ()
	{
		(GetComponent(typeof(Renderer)) as Renderer).material.color = lightOpen;
	}
}
