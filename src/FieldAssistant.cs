/*
 * Holds the board: on its first frame it builds a width x height grid of slots from
 * LevelProfile.main and fills each with a simple chip of a random level colour, then answers slot
 * and neighbour lookups. Subclasses supply the bomb, power-up and colour-limit operations. Start
 * needs SessionAssistant.main already awake, since the colours come from the first chipCount
 * entries of its shuffled colorMask. GetSlot works only after Start has built the grid.
 */
using UnityEngine;

public abstract class FieldAssistant : MonoBehaviour {

	public static FieldAssistant main;

	public LevelProfile field;
	// Chip ids index these colours; prefab names end with them.
	public string[] chipTypes = new string[] {"Red", "Green", "Blue", "Yellow", "Purple", "Orange"};

	Slot[,] slots;

	protected virtual void Awake() {
		main = this;
	}

	// The level starts: each slot of LevelProfile.main gets a simple chip of one of the level's colours.
	void Start() {
		field = LevelProfile.main;
		slots = new Slot[field.width, field.height];
		for(int x = 0; x < field.width; x++){
			for(int y = 0; y < field.height; y++){
				GameObject o = new GameObject("Slot_" + x + "_" + y);
				o.transform.SetParent(transform);
				// Slots are one unit apart in local space, and each chip spawns at its slot's
				// world position.
				o.transform.localPosition = new Vector3(x, y, 0);
				slots[x, y] = o.AddComponent<Slot>();
				slots[x, y].x = x;
				slots[x, y].y = y;
				o.AddComponent<SlotForChip>();
				// Range(0, chipCount) picks 0 to chipCount-1; with 4 colours, one of
				// colorMask[0..3].
				GetNewSimpleChip(x, y, o.transform.position, SessionAssistant.main.colorMask[Random.Range(0, field.chipCount)]);
			}
		}
	}

	public Slot GetSlot(int x, int y) {
		// Off-grid coordinates give null rather than throwing, so a neighbour past an edge is
		// null.
		if(x < 0 || y < 0 || x >= field.width || y >= field.height){
			return(null);
		}
		return(slots[x, y]);
	}

	public Slot GetNearSlot(int x, int y, Side side) {
		// For example, TopRight of (5, 5) on a 6 x 6 board asks for (6, 6) and gets null.
		return(GetSlot(x + Utils.SideOffsetX(side), y + Utils.SideOffsetY(side)));
	}

	public Chip GetNewSimpleChip(int x, int y, Vector3 position, int id) {
		GameObject o = ContentAssistant.main.GetItem("SimpleChip" + chipTypes[id]);
		o.transform.position = position;
		o.name = "Chip_" + chipTypes[id];
		Chip chip = o.GetComponent<Chip>();
		GetSlot(x, y).SetChip(chip);
		return(chip);
	}

	public abstract bool ForceComboOnField();
	public abstract Chip GetNewBomb(int x, int y, Vector3 position, int id);
	public abstract Chip GetNewCrossBomb(int x, int y, Vector3 position, int id);
	public abstract Chip GetNewColorBomb(int x, int y, Vector3 position, int id);
	public abstract Chip AddPowerup(int x, int y, Powerup p);
	public abstract void AddPowerup(Powerup p);
	public abstract void RemoveChipsAboveChipCount();
}
