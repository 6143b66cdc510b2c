/*
 * Drives the board logic through loaded scenes stepped one frame at a time, building each board
 * from rows of letters and reading it back in the same notation. Field overwrites every slot of
 * the loaded level with a simple chip and a stone flag. Board prints the chips so that expected
 * boards can be compared as strings. The tests cover the starting colours, forced combos, bomb
 * creation with its drop effect, power-up placement and the removal of colours beyond the chip
 * count.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scenes share the engine's objects and singletons, as in Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FieldTests {
	// A level whose board reads as the rows, top first: a letter a colour (A is id 0), lower case under stone.
	static FieldAssistant Field(params string[] rows) {
		Scenes.LoadField();
		// The size is set before the first frame, so the level is built at the size of the rows.
		LevelProfile.main.width = rows[0].Length;
		LevelProfile.main.height = rows.Length;
		Application.PlayFrame();
		FieldAssistant field = FieldAssistant.main;
		for (int y = 0; y < rows.Length; y++) {
			for (int x = 0; x < rows[0].Length; x++) {
				// Rows are listed top first but y counts from the bottom, so with three rows y 0
				// reads rows[2].
				char c = rows[rows.Length - 1 - y][x];
				Slot slot = field.GetSlot(x, y);
				// The level's own chip is destroyed and a simple chip with the letter's id is made
				// in its place: 'C' gives 2, and 'c' also gives 2 with the slot set to stone.
				Object.Destroy(slot.GetChip().gameObject);
				field.GetNewSimpleChip(x, y, slot.transform.position, char.ToUpper(c) - 'A');
				slot.stone = char.IsLower(c);
			}
		}
		// A second frame lets the destroyed chips go, since Destroy in Unity takes effect at the
		// end of a frame.
		Application.PlayFrame();
		return field;
	}

	// The board as Field takes it, with * for a bomb and . for an empty slot.
	static string Board(FieldAssistant field) {
		// Rows run from the top y down to 0 and are joined by '/', so Field("AB", "CD") reads back
		// as AB/CD.
		return string.Join("/", Enumerable.Range(0, field.field.height).Reverse().Select(y => string.Concat(Enumerable.Range(0, field.field.width).Select(x => {
			Slot slot = field.GetSlot(x, y);
			Chip chip = slot.GetChip();
			// Any chip other than a simple chip prints as '*', and ToLower leaves '*' and '.'
			// unchanged, so stone shows only on letters.
			char c = !chip ? '.' : chip.chipType == "SimpleChip" ? (char)('A' + chip.id) : '*';
			return slot.stone ? char.ToLower(c) : c;
		}))));
	}

	[Fact]
	public void LevelStartBuildsTheBoardInTheLevelsColours() {
		Scenes.LoadField();
		Application.PlayFrame();
		FieldAssistant field = FieldAssistant.main;
		Assert.IsType<LinkFieldAssistant>(field);
		// The default level draws its colours from the first four entries of the session's mask.
		int[] allowed = SessionAssistant.main.colorMask.Take(4).ToArray();
		for (int x = 0; x < 6; x++) {
			for (int y = 0; y < 6; y++) {
				Chip chip = field.GetSlot(x, y).GetChip();
				Assert.Equal("SimpleChip", chip.chipType);
				Assert.Contains(chip.id, allowed);
				// Each chip's parent slot must point back to the slot that holds it.
				Assert.Same(field.GetSlot(x, y), chip.GetComponent<SimpleChip>().chip.parentSlot.slot);
			}
		}
		// The default board is 6 wide, so x 6 has no slot.
		Assert.Null(field.GetSlot(6, 0));
	}

	[Fact]
	public void ForceComboRecoloursTwoNeighboursInPlace() {
		// The B stands at x 2, y 2 (the fourth row from the top). After the combo, the chip below
		// it at (2,1) and the diagonal one at (1,1) are B as well, so the fifth row reads ABBAAA.
		FieldAssistant field = Field("AAAAAA", "AAAAAA", "AAAAAA", "AABAAA", "AAAAAA", "AAAAAA");
		Assert.True(field.ForceComboOnField());
		Application.PlayFrame();
		Assert.Equal("AAAAAA/AAAAAA/AAAAAA/AABAAA/ABBAAA/AAAAAA", Board(field));
	}

	[Theory]
	[InlineData("ABB")]
	[InlineData("ABa")]
	public void ForceComboIsFalseWhenNoChipHasTwoRecolourableNeighbours(string row) {
		// The board is a single row in which lowercase a is a stone, and it must come back
		// unchanged along with the false result.
		FieldAssistant field = Field(row);
		Assert.False(field.ForceComboOnField());
		Application.PlayFrame();
		Assert.Equal(row, Board(field));
	}

	[Fact]
	public void ForceComboAndAddPowerupDoNothingOnABoardWithoutSimpleChips() {
		FieldAssistant field = Field("AB");
		// DestroyImmediate removes the chips at once, unlike Destroy, which in Unity waits for the
		// end of the frame, so both calls see an empty board.
		Object.DestroyImmediate(field.GetSlot(0, 0).GetChip().gameObject);
		Object.DestroyImmediate(field.GetSlot(1, 0).GetChip().gameObject);
		Assert.False(field.ForceComboOnField());
		field.AddPowerup(Powerup.SimpleBomb);
		Application.PlayFrame();
		Assert.Equal("..", Board(field));
	}

	[Fact]
	public void BombsTakeTheSlotWithTheirDropEffect() {
		FieldAssistant field = Field("AAA");
		// Each bomb replaces the chip in its slot and leaves a BombDrop naming its kind and x,
		// which Drops reads.
		Chip bomb = field.GetNewBomb(0, 0, Vector3.zero, 1);
		Chip colorBomb = field.GetNewColorBomb(2, 0, Vector3.zero, 2);
		Assert.Same(bomb, field.GetSlot(0, 0).GetChip());
		Assert.Equal(("SimpleBomb", 1), (bomb.chipType, bomb.id));
		Assert.Equal(("ColorBomb", 2), (colorBomb.chipType, colorBomb.id));
		Assert.Equal(new[] { "simple@0", "color@2" }, Drops());

		// A cross bomb comes out horizontal or vertical at random. Forty draws make it very
		// unlikely that one kind never appears, and each draw must leave one drop of its own kind
		// at x 1.
		string[] kinds = Enumerable.Range(0, 40).Select(i => field.GetNewCrossBomb(1, 0, Vector3.zero, 0).chipType).ToArray();
		Assert.Equal(new[] { "HorizontalBomb", "VerticalBomb" }, kinds.Distinct().OrderBy(k => k));
		Assert.Equal(kinds.Count(k => k == "VerticalBomb"), Drops().Count(d => d == "vertical@1"));
		Assert.Equal(kinds.Count(k => k == "HorizontalBomb"), Drops().Count(d => d == "horizontal@1"));
	}

	static string[] Drops() {
		return Object.FindObjectsOfType<BombDrop>().Select(d => d.type + "@" + d.slot.x).ToArray();
	}

	[Theory]
	[InlineData(true, false, false, 0, 0)]
	[InlineData(true, true, false, 1, 1)]
	[InlineData(false, false, true, 0, 1)]
	public void DropEffectPlaysForAPlayerOrMovieBotAndOnlyTheColourBombsDuringTheBurn(bool bot, bool movie, bool burning, int simpleDrops, int colorDrops) {
		FieldAssistant field = Field("AAAA");
		BadAssBot.ins.isBotActive = bot;
		BadAssBot.ins.isMovieBot = movie;
		SessionAssistant.main.isBurningEndLevel = burning;
		field.GetNewBomb(0, 0, Vector3.zero, 0);
		field.GetNewCrossBomb(1, 0, Vector3.zero, 0);
		field.GetNewColorBomb(2, 0, Vector3.zero, 0);
		// Simple and cross bombs drop under the same conditions, hence the doubling. With a movie
		// bot the expected count is 1 * 2 + 1 = 3, while burning without a bot gives only the
		// colour bomb's single drop.
		Assert.Equal(simpleDrops * 2 + colorDrops, Drops().Length);
		Assert.Equal(colorDrops, Drops().Count(d => d == "color@2"));
	}

	[Fact]
	public void AddPowerupToASlotKeepsItsColourOrPicksOneForAnEmptySlot() {
		FieldAssistant field = Field("ACB");
		// The C at x 1 has id 2, and the colour bomb keeps it.
		Chip bomb = field.AddPowerup(1, 0, Powerup.ColorBomb);
		Assert.Equal(("ColorBomb", 2), (bomb.chipType, bomb.id));
		Assert.Same(bomb, field.GetSlot(1, 0).GetChip());
		Object.DestroyImmediate(field.GetSlot(0, 0).GetChip().gameObject);
		// The emptied slot has no colour to keep, so the id only has to lie in 0..chipCount - 1.
		bomb = field.AddPowerup(0, 0, Powerup.CrossBomb);
		Assert.EndsWith("Bomb", bomb.chipType);
		Assert.InRange(bomb.id, 0, field.field.chipCount - 1);
		Application.PlayFrame();
		Assert.Equal("**B", Board(field));
	}

	[Fact]
	public void AddPowerupSomewhereTakesASimpleChipThatIsNotMatching() {
		FieldAssistant field = Field("ABCD");
		// Every chip except the C (id 2) is marked matching, which leaves x 2 as the only
		// candidate.
		foreach (SimpleChip chip in Object.FindObjectsOfType<SimpleChip>()) chip.matching = chip.chip.id != 2;
		field.AddPowerup(Powerup.SimpleBomb);
		Application.PlayFrame();
		Assert.Equal("AB*D", Board(field));
		Assert.Equal(2, field.GetSlot(2, 0).GetChip().id);
	}

	[Fact]
	public void RemoveChipsAboveChipCountReplacesOnlyChipsOfDisallowedColours() {
		FieldAssistant field = Field("ABCDE");
		// With chipCount 3, the allowed colours are the mask's first three entries, 4, 0 and 2,
		// that is E, A and C.
		SessionAssistant.main.colorMask = new[] { 4, 0, 2, 1, 3, 5 };
		field.field.chipCount = 3;
		// The bomb has id 1, a colour that is not allowed, yet it must stay, because only simple
		// chips are replaced.
		field.GetNewBomb(4, 0, Vector3.zero, 1);
		Chip[] kept = new[] { 0, 2, 4 }.Select(x => field.GetSlot(x, 0).GetChip()).ToArray();
		field.RemoveChipsAboveChipCount();
		Application.PlayFrame();
		Assert.Equal(kept, new[] { 0, 2, 4 }.Select(x => field.GetSlot(x, 0).GetChip()));
		// Slots 1 and 3 held B and D, so each may now hold any allowed colour.
		Assert.Matches("^A[ACE]C[ACE][*]$", Board(field));
	}
}
