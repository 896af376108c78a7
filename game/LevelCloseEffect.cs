/*
 * Slides an object into place for a level transition. Start moves it by `enddistance` along one of
 * four axes chosen by `direction`, and computes an end point the same distance on the opposite
 * side. Update then eases it toward that end point.
 */
using UnityEngine;

[System.Serializable]
public class LevelCloseEffect : MonoBehaviour
{
		public Transform trans;
		public float vel;
		public Vector3 start;
		public Vector3 end;
		public float enddistance;
		public int direction;

		public virtual void  Start()
		{
				trans = (Transform)GetComponent(typeof(Transform));
				start = trans.position;

				if (direction == 0) {
						trans.localPosition = new Vector3(0, -enddistance, -20);
						// TransformPoint is taken after the move, so `end` is offset from the new
						// position using this object's own rotation and scale.
						end = trans.TransformPoint(0, enddistance, -20);
				}
				if (direction == 1) {
						trans.localPosition = new Vector3(enddistance, 0, -20);
						end = trans.TransformPoint(-enddistance, 0, -20);
				}
				if (direction == 2) {
						trans.localPosition = new Vector3(0, enddistance, -20);
						end = trans.TransformPoint(0, -enddistance, -20);
				}
				if (direction == 3) {
						trans.localPosition = new Vector3(-enddistance, 0, -20);
						end = trans.TransformPoint(enddistance, 0, -20);
				}
		}

		public virtual void  Update()
		{
				// Covers a fixed fraction of the remaining gap each frame, so motion slows as it
				// nears `end`. For example, vel 2 at 0.02 s per frame closes 4% of the gap. Lerp
				// clamps, so deltaTime × vel ≥ 1 snaps straight to `end`.
				trans.position = Vector3.Lerp(trans.position, end, Time.deltaTime * vel);
		}

		public virtual void  Main()
		{
		}
}
