using UnityEngine;

// A node of the 4x4 rail grid of BossRotaia. The boss moves by itself only onto available nodes; a node
// it leaves becomes a trap (canBeDamaged true): shown in the damage colour and no longer available, so the
// boss pushed onto it by the player's turbo is damaged. After a hit all nodes are reactivated; when the
// boss wakes the nodes blink on for firstBlinkTime, when it dies they shut down.
[System.Serializable]
public class NodoRotaia : MonoBehaviour {
	
	public bool awakeNodes;
	public float firstBlinkTime = 1f;
	public float blinkInterval = 0.1f;
	public Color offColor = Color.black;
	public Color availableColor = new Color(1f, 0f, 0.4f);
	public Color damageColor = new Color(1f, 0.8f, 0f);
	public Renderer rend;
	
	private int id;
	private int[] directions;
	private bool available;
	private bool damage;
	private float blinkTimer;
	
	public virtual void Awake() {
		if (!rend) rend = (Renderer)GetComponent(typeof(Renderer));
	}
	
	public virtual void Update() {
		// The blink runs once after each FirstColor and stops once blinkTimer reaches
		// firstBlinkTime.
		if (!awakeNodes || blinkTimer >= firstBlinkTime) return;
		blinkTimer += Time.deltaTime;
		// At the end of the blink it shows the node's actual state.
		if (blinkTimer >= firstBlinkTime) UpdateColor();
		else SetColor(((int)(blinkTimer / blinkInterval)) % 2 == 0 ? offColor : (damage ? damageColor : availableColor));
	}
	
	public virtual void setID(int val) {
		id = val;
	}
	
	public virtual int getID() {
		return id;
	}
	
	// Indices of the neighbouring nodes in BossRotaia.nodes
	public virtual void setDirections(int[] val) {
		directions = val;
	}
	
	public virtual int[] getDirections() {
		return directions;
	}
	
	public virtual void setAvailable(bool val) {
		available = val;
	}
	
	public virtual bool isAvailable() {
		return available;
	}
	
	// true: the boss has left the node, which now damages it; false: the node is safe (the boss stands on it).
	// BossRotaia passes the node's own id.
	public virtual void canBeDamaged(bool val, int nodeID) {
		damage = val;
		available = !val;
		// During the blink the colour is left alone, since the lit phase already reads damage.
		if (awakeNodes && blinkTimer >= firstBlinkTime) UpdateColor();
	}
	
	/// <summary>
	/// Does not recolour; UpdateColor must follow for the change to show.
	/// </summary>
	public virtual void ReactivateNode() {
		damage = false;
		available = true;
	}
	
	public virtual void UpdateColor() {
		SetColor(damage ? damageColor : availableColor);
	}
	
	// Starts the first blink from dark (the blink runs once awakeNodes is set)
	public virtual void FirstColor() {
		blinkTimer = 0f;
		SetColor(offColor);
	}
	
	public virtual void ShutdownNode() {
		awakeNodes = false;
		damage = false;
		available = false;
		SetColor(offColor);
	}
	
	public virtual void SetColor(Color col) {
		// Reading .material gives this renderer its own material instance.
		if (rend) rend.material.color = col;
	}
}
