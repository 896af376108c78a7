/*
 * Opens a set of doors once when damaged. DoDamage flips the glow to green and destroys every door
 * in `doorCollection`. The `destroyed` flag keeps this from repeating.
 */
using UnityEngine;

[System.Serializable]
public class LavaSwitch : MonoBehaviour
{
		public GameObject[] doorCollection;
		public int switchcolor;
		public GameObject glowRed;
		public GameObject glowGreen;
		public bool destroy;
		public bool destroyed;

		public virtual void  Start()
		{
				glowRed.SetActive(true);
				glowGreen.SetActive(false);
				destroyed = false;
				switchcolor = 0;
		}

		public virtual void  Update()
		{
				// Setting `destroy` triggers the switch from Update; the `destroyed` guard makes
				// later frames do nothing.
				if (destroy)
						DoDamage(1);
		}

		/// <summary>
		/// The damage amount is ignored; any call triggers the switch once.
		/// </summary>
		public virtual void  DoDamage(int damage)
		{
				if (!destroyed) {
						destroyed = true;
						ChangeColor();
						for (int i = 0; (i) < doorCollection.Length; ++i) {
								GameObject door = doorCollection[i];
								// Null entries and doors already destroyed elsewhere are skipped.
								if (door)
										Destroy(door);
						}
				}
		}

		public virtual void  ChangeColor()
		{
				// Both branches leave red off and green on; only `switchcolor` alternates between
				// 0 and 1.
				if (switchcolor == 0) {
						glowRed.SetActive(false);
						glowGreen.SetActive(true);
						switchcolor = 1;
				} else if (switchcolor == 1) {
						glowRed.SetActive(false);
						glowGreen.SetActive(true);
						switchcolor = 0;
				}
		}

		public virtual void  Main()
		{
		}
}
