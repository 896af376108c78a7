// Stand-in for Water2D (asset store 2D water surface): the water level that ChangeWaterLevel reads and sets.
using UnityEngine;

public class Water2D : MonoBehaviour
{
	public float currentWaterLevel;

	public void SetHeight(float height) { currentWaterLevel = height; }
}
