using UnityEngine;

// On BombDetector's object (obj[0]): moves it to its shield or bomb position, whichever hit the detector.
[System.Serializable]
public class BombDetectorReceiver : MonoBehaviour
{
	/// <summary>
	/// Both positions are local, relative to the object's parent.
	/// </summary>
	public Vector3 shieldPosition;
	public Vector3 bombPosition;

	public virtual void ShieldPosition ()
	{
		transform.localPosition = shieldPosition;
	}

	public virtual void BombPosition ()
	{
		transform.localPosition = bombPosition;
	}
}
