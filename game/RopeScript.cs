using UnityEngine;

// A rope holding FrankenForma: a line through its points. While active (the fight) it follows
// its points; once cut it is no longer drawn.
[System.Serializable]
public class RopeScript : MonoBehaviour {
	
	public LineRenderer line;
	public Transform[] points;
	public bool ropeActive;
	
	public virtual void Update() {
		if (ropeActive) {
			for (int i = 0; i < points.Length; i++) {
				// Point i sets line position i, so the LineRenderer needs at least points.Length
				// positions.
				line.SetPosition(i, points[i].position);
			}
		}
	}
	
	public virtual void CutRope() {
		ropeActive = false;
		line.enabled = false;
	}
}
