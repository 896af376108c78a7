using UnityEngine;

// Pagu-chan, the creature that presses the pressure plates (tag "PaguChan"). BlackAreaScript tells it
// when its black area is switched on (InBlack) or off (OutOfBlack): in the black it cannot be seen.
[System.Serializable]
public class PaguChan : MonoBehaviour {
	
	public virtual void InBlack() {
		ShowRenderers(false);
	}
	
	public virtual void OutOfBlack() {
		ShowRenderers(true);
	}
	
	public virtual void ShowRenderers(bool show) {
		// Renderers on inactive child objects are not returned, so they keep their enabled state.
		Renderer[] rends = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < rends.Length; i++) {
			rends[i].enabled = show;
		}
	}
}
