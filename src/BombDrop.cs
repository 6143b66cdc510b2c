using UnityEngine;

// The effect shown where a bomb drops in; no animation exists here, so it stands on its slot.
public class BombDrop : MonoBehaviour {

	public enum bombDropType {
		simple, vertical, horizontal, color
	}

	public Slot slot;
	public bombDropType type;

	public void SetBombDrop(Slot slot, bombDropType type) {
		this.slot = slot;
		this.type = type;
		transform.SetParent(slot.transform);
	}

	public void StartBombDrop() {
		gameObject.SetActive(true);
	}
}
