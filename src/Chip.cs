using UnityEngine;

public class Chip : MonoBehaviour {

	// The colour, an index into FieldAssistant.chipTypes.
	public int id;
	// "SimpleChip" for plain chips, the bomb's kind for bombs.
	public string chipType;
	public SlotForChip parentSlot;
}
