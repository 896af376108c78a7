// Stand-in for Water2D (asset store 2D water surface): the water volume (the trigger collider on its object, its top at
// currentWaterLevel), which ChangeWaterLevel reads and sets; bodies entering or leaving the water are told OnWaterEnter/OnWaterExit.
using UnityEngine;

public class Water2D : MonoBehaviour
{
	public float currentWaterLevel;

	public void SetHeight(float height)
	{
		currentWaterLevel = height;
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		if (box == null) return;
		float bottom = box.bounds.min.y, scale = transform.lossyScale.y;
		box.size = new Vector2(box.size.x, (height - bottom) / scale);
		box.offset = new Vector2(box.offset.x, ((height + bottom) * 0.5f - transform.position.y) / scale);
	}

	void OnTriggerEnter2D(Collider2D other) { Tell(other, "OnWaterEnter"); }
	void OnTriggerExit2D(Collider2D other) { Tell(other, "OnWaterExit"); }
	static void Tell(Collider2D other, string message)
	{
		if (other.attachedRigidbody) other.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
