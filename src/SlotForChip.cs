/*
 * Links a slot with its chip: Awake finds the Slot, and Slot.SetChip fills chip.
 */
using UnityEngine;

public class SlotForChip : MonoBehaviour {

	public Slot slot;
	public Chip chip;

	void Awake() {
		slot = GetComponent<Slot>();
	}
}
