// Plays Unity's part: loads each scene, plays a frame, delivers the user's scroll and click, and
// prints what each job of shared/JOBS.md did.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Drives each scene in turn and prints what it shows: the link field's board after each
// FieldAssistant call, the level map's scroll position, tiles, clouds and buttons after it is
// built, shown and dragged, the shop's cell size, and which other-game buttons are left after a
// frame. Each Scenes.Load call builds a scene and wakes its scripts. Application.PlayFrame then
// sends Start and carries out deferred destroys, so anything that needs the first frame is read
// only after it.
Console.WriteLine("== Link field (upper case: a simple chip of that colour, lower case: a bomb, #: under stone)");
Scenes.LoadField();
// The first frame runs FieldAssistant's Start, which builds the slots; GetSlot has no grid to read
// before this.
Application.PlayFrame();
FieldAssistant field = FieldAssistant.main;
// Marks one slot as stoned so that Cell prints a # beside its chip.
field.GetSlot(2, 3).stone = true;
// Awake shuffled colorMask, so the level's colours are its first chipCount ids, turned into names
// through chipTypes.
Board("1 level started; its colours: " + string.Join(" ", SessionAssistant.main.colorMask.Take(field.field.chipCount).Select(id => field.chipTypes[id])));
Board("2 ForceComboOnField: " + field.ForceComboOnField());
// Clear runs first as an argument, and its Destroy waits for the frame that Board plays, so the
// old chip is gone before the board prints.
Board("3 GetNewBomb(0, 0): " + Describe(field.GetNewBomb(0, 0, Clear(0, 0), 0)) + Drops());
Board("3 GetNewCrossBomb(1, 0): " + Describe(field.GetNewCrossBomb(1, 0, Clear(1, 0), 1)) + Drops());
Board("3 GetNewColorBomb(2, 0): " + Describe(field.GetNewColorBomb(2, 0, Clear(2, 0), 2)) + Drops());
// The flag is set only around this call and cleared after it, so later steps run outside the
// end-of-level burn.
SessionAssistant.main.isBurningEndLevel = true;
Board("3 during the end-of-level burn, GetNewBomb(3, 0) and GetNewColorBomb(4, 0): " + Describe(field.GetNewBomb(3, 0, Clear(3, 0), 3)) + ", " + Describe(field.GetNewColorBomb(4, 0, Clear(4, 0), 4)) + Drops());
SessionAssistant.main.isBurningEndLevel = false;
// The bot is switched on only for this one call, as with the burn flag above.
BadAssBot.ins.isBotActive = true;
Board("3 in a plain bot run, GetNewColorBomb(5, 0): " + Describe(field.GetNewColorBomb(5, 0, Clear(5, 0), 5)) + Drops());
BadAssBot.ins.isBotActive = false;
Board("4 AddPowerup(3, 3, CrossBomb): " + Describe(field.AddPowerup(3, 3, Powerup.CrossBomb)));
// DestroyImmediate kills the chip at once; the slot still holds the reference, which now tests
// false, so the slot reads as empty.
Object.DestroyImmediate(field.GetSlot(4, 4).GetChip().gameObject);
Board("4 AddPowerup(4, 4, SimpleBomb) on an empty slot: " + Describe(field.AddPowerup(4, 4, Powerup.SimpleBomb)));
field.AddPowerup(Powerup.ColorBomb);
Board("5 AddPowerup(ColorBomb)");
// Lowering the count to 3 leaves the colour at colorMask[3] outside the level's colours.
field.field.chipCount = 3;
field.RemoveChipsAboveChipCount();
Board("6 RemoveChipsAboveChipCount with the chip count lowered to 3; allowed: " + string.Join(" ", SessionAssistant.main.colorMask.Take(3).Select(id => field.chipTypes[id])));

Console.WriteLine("== Level map (+ active, - inactive; levels: index, L locked, stars, * current)");
NixLevelMapOptimizerV2 map = Scenes.LoadMap();
// cleanUp also runs on the fresh map before InitMap, and again at the end, where the list sizes
// and the child count show what it left.
map.cleanUp();
map.InitMap();
Console.WriteLine("7 built: content height " + map.GetComponent<RectTransform>().sizeDelta.y + ", clouds height " + map.cloudsRoot.GetComponent<RectTransform>().sizeDelta.y
	+ "\n   bottom first: tiles " + string.Join(" ", map.mapItems.Select(t => t.name + "@" + t.transform.localPosition.y)) + "; clouds " + string.Join(" ", map.cloudItems.Select(c => c.name + "@" + c.transform.localPosition.y))
	+ "\n   buttons " + string.Join(" ", map.levels.Select(b => b.name + ":" + b.target + "@" + b.transform.localPosition.y)));
// Show toggles the object, so the map's scripts get OnDisable and then OnEnable before a frame
// plays.
Scenes.Show(map.gameObject);
Map("8 shown; levels_ordered " + string.Join(" ", map.levels_ordered.Select(b => b.levelIdx)));
// Drag moves the content first and then sends onValueChanged, which reaches the cloud mover added
// in LoadMap.
Scenes.Drag(map.scrollRect, 0.5f);
Map("9, 10 dragged to the middle");
Scenes.Drag(map.scrollRect, 1f);
Map("9, 10 dragged to the top");
// A value above 1 puts the content past its top: the content y becomes -1.2 times the hidden
// height.
Scenes.Drag(map.scrollRect, 1.2f);
Map("10 overscrolled above the top");
Scenes.Show(map.gameObject);
Map("8 shown again");
map.cleanUp();
// The five counts are joined with no separator, so five empty lists print as 00000; the child
// count only sees objects active in the hierarchy, the map included.
Console.WriteLine("7 cleanUp: lists " + map.levels.Count + map.mapItems.Count + map.miniMapItems.Count + map.cloudItems.Count + map.packs.Count + ", children left " + map.GetComponentsInChildren<RectTransform>().Length);

Console.WriteLine("== Shop");
Console.WriteLine("11 cell size " + Scenes.LoadShop().cellSize);

Console.WriteLine("== Other games");
foreach (bool easter in new[] { false, true }) {
	Scenes.LoadOtherGames(easter, false);
	Application.PlayFrame();
	// Only buttons still active in the hierarchy are found; if none are left, left[0] throws.
	OtherGameButton[] left = Object.FindObjectsOfType<OtherGameButton>();
	Console.WriteLine("12 " + (easter ? "Easter game type; " : "") + "buttons left after the frame: " + string.Join(" ", left.Select(b => b.name)) + "; click " + left[0].name + ":");
	// Invokes whatever listeners the button's onClick holds, as a user's click would.
	left[0].GetComponent<Button>().onClick.Invoke();
}
Scenes.LoadOtherGames(false, true);
Application.PlayFrame();
Console.WriteLine("12 on an Amazon device, buttons left after the frame: " + Object.FindObjectsOfType<OtherGameButton>().Length);

// Plays a frame before printing, so Destroy calls made while the title was built take effect. Rows
// print top first: y runs from height-1 down to 0.
void Board(string title) {
	Application.PlayFrame();
	Console.WriteLine(title);
	for (int y = field.field.height - 1; y >= 0; y--) {
		Console.WriteLine("   " + string.Concat(Enumerable.Range(0, field.field.width).Select(x => Cell(field.GetSlot(x, y)))));
	}
}

string Cell(Slot slot) {
	Chip chip = slot.GetChip();
	// Gives "." for no chip or a destroyed one, the colour's capital initial for a simple chip and
	// a lower-case initial for any other kind. For example, a red simple chip prints "R  " and a
	// blue bomb under stone prints "b# ".
	string letter = !chip ? "." : chip.chipType == "SimpleChip" ? field.chipTypes[chip.id].Substring(0, 1) : field.chipTypes[chip.id].Substring(0, 1).ToLower();
	return letter + (slot.IsChipWithStone() ? "# " : "  ");
}

string Describe(Chip chip) {
	// Reads the slot through parentSlot, which Slot.SetChip sets; a chip that was never placed
	// would throw here.
	return chip.name + " " + chip.chipType + " in slot " + chip.parentSlot.slot.x + "," + chip.parentSlot.slot.y;
}

// Removes the slot's chip, as the game does before a bomb takes its place.
Vector3 Clear(int x, int y) {
	// Destroy is deferred to the end of the frame, so the chip stays in its slot until then; the
	// slot's world position is returned as the spawn point.
	Object.Destroy(field.GetSlot(x, y).GetChip().gameObject);
	return field.GetSlot(x, y).transform.position;
}

string Drops() {
	// Lists every drop effect active in the hierarchy, so drops from earlier steps appear again
	// unless they were destroyed.
	return "; drop effects: " + string.Join(" ", Object.FindObjectsOfType<BombDrop>().Select(d => d.type + "@" + d.slot.x + "," + d.slot.y));
}

void Map(string title) {
	Console.WriteLine(title);
	Console.WriteLine("   position " + map.scrollRect.verticalNormalizedPosition + ", content y " + map.scrollRect.content.localPosition.y + ", clouds y " + map.cloudsRoot.transform.localPosition.y);
	// Only the first tile's and first cloud's colours are shown; an empty list would throw.
	Console.WriteLine("   tiles " + Active(map.mapItems) + " " + map.mapItems[0].GetComponent<Image>().color + ", clouds " + Active(map.cloudItems) + " " + map.cloudItems[0].GetComponent<Image>().color
		+ ", minis " + Active(map.miniMapItems) + ", buttons " + Active(map.levels));
	// Each entry is the index, L if locked, the stars, and * if current. For example, index 1
	// unlocked with 2 stars prints "12", and index 6 locked with 0 stars prints "6L0".
	Console.WriteLine("   levels " + string.Join(" ", map.levels.Select(b => b.levelIdx + (b.isLocked ? "L" : "") + b.stars + (b.isCurrent ? "*" : ""))));
}

string Active<T>(List<T> items) where T : Component {
	// Uses each object's own active flag, not its state in the hierarchy.
	return string.Concat(items.Select(i => i.gameObject.activeSelf ? "+" : "-"));
}
