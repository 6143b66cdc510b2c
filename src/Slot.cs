using UnityEngine;

public class Slot : MonoBehaviour {

	public int x;
	public int y;
	// Set where the level puts a stone over the slot's chip.
	public bool stone;

	public Chip GetChip() {
		return(GetComponent<SlotForChip>().chip);
	}

	public void SetChip(Chip chip) {
		SlotForChip slotForChip = GetComponent<SlotForChip>();
		slotForChip.chip = chip;
		chip.parentSlot = slotForChip;
		chip.transform.SetParent(transform);
	}

	public bool IsChipWithStone() {
		return(stone);
	}
}
