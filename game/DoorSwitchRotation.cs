/*
 * On its first hit, the switch turns its glow from red to green and sends ChangeDirection to each
 * DoorRotate in doorCollection. The hit comes from DoDamage, or from Update every frame while
 * toMove is set. Once moved is true, later hits do nothing.
 */
using UnityEngine;

[System.Serializable]
public class DoorSwitchRotation : MonoBehaviour
{
	public DoorRotate[] doorCollection;

	public int switchcolor;

	public GameObject glowRed;

	public GameObject glowGreen;

	public bool moved;

	public bool toMove;
	public DoorSwitchRotation()
	{
	}

	public virtual void Start()
	{
		glowRed.SetActive(true);
		glowGreen.SetActive(false);
		switchcolor = 0;
		moved = false;
	}

	public virtual void Update()
	{
		// This repeats every frame, but moved turns every call after the first into a no-op.
		if (toMove)
		{
			DoDamage(1);
		}
	}

	public virtual void DoDamage(int damage)
	{
		if (!moved)
		{
			moved = true;
			print("hit");
			ChangeColor();
			for (int i = 0; i < doorCollection.Length; i++)
			{
				var newDoor = doorCollection[i];
				if (newDoor)
				{
					newDoor.SendMessage("ChangeDirection");
				}
			}
		}
	}

	public virtual void ChangeColor()
	{
		// switchcolor alternates between 0 and 1 on each call.
		if (switchcolor == 0)
		{
			glowRed.SetActive(false);
			glowGreen.SetActive(true);
			switchcolor = 1;
		}
		else if (switchcolor == 1)
		{
			glowRed.SetActive(false);
			glowGreen.SetActive(true);
			switchcolor = 0;
		}
	}

	public virtual void Main()
	{
	}
}
