/*
 * Empty component whose Start and Main do nothing.
 */
using UnityEngine;

[System.Serializable]
public class LavaSpryShooter1 : MonoBehaviour
{
		public virtual void  Start()
		{
		}

		public virtual void  Main()
		{
		}
}
