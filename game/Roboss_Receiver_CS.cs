using UnityEngine;

// The C# receiver of the Roboss: the animation events of Roboss_Receiver plus the boss's life
// (2 whole, 1 after the first hit, 0 dead) that ChangeCollider and RobossFade read. No script lowers it:
// the Roboss animation sets the field.
[System.Serializable]
public class Roboss_Receiver_CS : Roboss_Receiver
{
	/// <summary>
	/// Range 0..2; the starting value 2 is the whole boss.
	/// </summary>
	public int life = 2;
}
