/*
 * Checks the scrolling level map, which builds tiles, level buttons, mini-map marks and clouds
 * from the level list, clears them again and marks progress when it is shown. Built clears the
 * scene's map and rebuilds it, and Shown also runs the show step that marks the buttons and places
 * the scroll content. After Scenes.Drag moves the scroll, the tests read which items stay active,
 * which colours are set and where the clouds sit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests {
	static NixLevelMapOptimizerV2 Built() {
		NixLevelMapOptimizerV2 map = Scenes.LoadMap();
		map.cleanUp();
		map.InitMap();
		return map;
	}

	static NixLevelMapOptimizerV2 Shown() {
		NixLevelMapOptimizerV2 map = Built();
		Scenes.Show(map.gameObject);
		return map;
	}

	static string Active<T>(List<T> items) where T : Component {
		// One character per item in list order, + when the item itself is active and - when it is
		// not.
		return string.Concat(items.Select(i => i.gameObject.activeSelf ? "+" : "-"));
	}

	static float[] Heights<T>(List<T> items) where T : Component {
		return items.Select(i => i.transform.localPosition.y).ToArray();
	}

	[Fact]
	public void InitMapBuildsTilesButtonsAndCloudsBottomFirstAndCleanUpEmptiesIt() {
		NixLevelMapOptimizerV2 map = Scenes.LoadMap();
		map.levelIdxStart = 2;
		LevelsManagerPrefab.Instance.levels.AddRange(new[] { new LevelInfo(), new LevelInfo { target = "Last" } });
		map.cleanUp();
		map.InitMap();
		Assert.Equal(new float[] { -400, 0, 400, 800, 1200, 1600 }, Heights(map.mapItems));
		Assert.Equal("MapLast", map.mapItems[4].name);
		// Eight buttons, for levels 2 to 9, sit three, two and three to a tile, at offsets 60, 180
		// and 300 above the tiles at 0, 400 and 800.
		Assert.Equal(new float[] { 60, 180, 300, 460, 580, 860, 980, 1100 }, Heights(map.levels));
		Assert.Equal(Enumerable.Range(2, 8), map.levels.Select(b => b.levelIdx));
		Assert.Equal("Map02LevelIdx0009", map.levels[7].name);
		Assert.Equal("Last", map.levels[7].target);
		// Parent and own heights are added, and each total lies 350 above the matching tile
		// height: -400 + 350 = -50.
		Assert.Equal(new float[] { -50, 350, 750, 1150, 1550, 1950 }, map.miniMapItems.Select(m => m.transform.parent.localPosition.y + m.transform.localPosition.y));
		Assert.Equal(new float[] { -300, 0, 300, 600, 900 }, Heights(map.cloudItems));
		Assert.Equal(1600, map.GetComponent<RectTransform>().sizeDelta.y);
		Assert.Equal(600, map.cloudsRoot.GetComponent<RectTransform>().sizeDelta.y);

		map.cleanUp();
		Assert.Empty(map.levels.Concat<Component>(map.mapItems).Concat(map.miniMapItems).Concat(map.cloudItems).Concat(map.packs));
		// GetComponentsInChildren includes the object itself, so a single result means no child is
		// left.
		Assert.Single(map.GetComponentsInChildren<RectTransform>());
		Assert.Single(map.cloudsRoot.GetComponentsInChildren<RectTransform>());
	}

	[Fact]
	public void MaxItemsAmountCapsTheButtonsButNotTheirNumbering() {
		NixLevelMapOptimizerV2 map = Scenes.LoadMap();
		// Only four buttons are made, yet the fourth still carries 01 and index 3, as it would in
		// a full build.
		map.maxItemsAmount = 4;
		map.InitMap();
		Assert.Equal(new[] { "Map00LevelIdx0000", "Map00LevelIdx0001", "Map00LevelIdx0002", "Map01LevelIdx0003" }, map.levels.Select(b => b.name));
	}

	[Fact]
	public void ShowingTheMapMarksButtonsAndCentresTheLastLevelOfTheUnlockedRun() {
		NixLevelMapOptimizerV2 map = Scenes.LoadMap();
		List<LevelInfo> levels = LevelsManagerPrefab.Instance.levels;
		// Levels 0 to 2 and level 5 are unlocked, so the unlocked levels do not form one run, and
		// level 5, the last unlocked, is the one marked current.
		for (int i = 0; i < levels.Count; i++) levels[i].Unlocked = i < 3 || i == 5;
		levels[5].Stars = 2;
		map.cleanUp();
		map.InitMap();
		Scenes.Show(map.gameObject);
		Assert.Equal(levels.Select(l => !l.Unlocked), map.levels.Select(b => b.isLocked));
		Assert.Equal(levels.Select(l => l.Stars), map.levels.Select(b => b.stars));
		Assert.Equal(new[] { 5 }, map.levels.Where(b => b.isCurrent).Select(b => b.levelIdx));
		Assert.Equal(400 - 300, map.scrollRect.content.localPosition.y);
		// levels_ordered must match the buttons sorted by name with ordinal comparison.
		Assert.Equal(map.levels.Select(b => b.name).OrderBy(n => n, System.StringComparer.Ordinal), map.levels_ordered.Select(b => b.name));
	}

	[Fact]
	public void TheCurrentLevelIsMarkedAgainEachTimeTheMapIsShown() {
		NixLevelMapOptimizerV2 map = Shown();
		// The two extra shows must not mark a second button or move the content.
		Scenes.Show(map.gameObject);
		Scenes.Show(map.gameObject);
		Assert.Equal(new[] { 4 }, map.levels.Where(b => b.isCurrent).Select(b => b.levelIdx));
		Assert.Equal(-180, map.scrollRect.content.localPosition.y);
	}

	[Fact]
	public void ScrollingKeepsOnlyWhatIsInsideTheWindowActive() {
		NixLevelMapOptimizerV2 map = Shown();
		// From the window given below, 0.3125 puts the content at 250 with an offset of 50, so
		// each unit of scroll is 800. At 0.5 the content is at 400 and the window is [300, 1250).
		Scenes.Drag(map.scrollRect, 0.5f);
		// Level 2, at 300, stands on the window's lower edge.
		Assert.Equal("--++++++", Active(map.levels));
		Assert.Equal("-++++-", Active(map.mapItems));
		// Mini-map marks at 350, 750 and 1150 fall inside [300, 1250), while those at -50, 1550
		// and 1950 do not.
		Assert.Equal("-+++--", Active(map.miniMapItems));
		Assert.Equal("-++++", Active(map.cloudItems));
		// At the halfway point the tiles are pure green and the clouds mid grey.
		Assert.Equal(new Color(0, 1, 0), map.mapItems[1].GetComponent<Image>().color);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), map.cloudItems[1].GetComponent<Image>().color);
	}

	// The window is [content - 2 * offset, content + 800 + offset): at 0.3125, [150, 1100).
	[Fact]
	public void TheWindowDropsWhatStandsOnItsUpperEdge() {
		NixLevelMapOptimizerV2 map = Shown();
		Scenes.Drag(map.scrollRect, 0.3125f);
		// Level 0 at 60 lies below 150, and level 7 at 1100 lies on the excluded upper edge.
		Assert.Equal("-++++++-", Active(map.levels));
	}

	[Theory]
	[InlineData(0, 0, 0, 1, 1, 1, 1)]
	[InlineData(0.25f, 0, 0.5f, 0.5f, 0.75f, 0.75f, 0.75f)]
	[InlineData(1, 1, 0, 0, 0, 0, 0)]
	public void TilesAndCloudsBlendTheirColoursAlongTheScroll(float position, float r, float g, float b, float cr, float cg, float cb) {
		NixLevelMapOptimizerV2 map = Shown();
		Scenes.Drag(map.scrollRect, position);
		// Tiles go from blue at 0 through green at 0.5 to red at 1, so 0.25 is halfway from blue
		// to green, while clouds fade from white to black over the whole range.
		Assert.All(map.mapItems, t => Assert.Equal(new Color(r, g, b), t.GetComponent<Image>().color));
		Assert.All(map.cloudItems, c => Assert.Equal(new Color(cr, cg, cb), c.GetComponent<Image>().color));
	}

	[Theory]
	[InlineData(0.5f, -300)]
	[InlineData(-0.5f, 30)]
	[InlineData(1.5f, -630)]
	public void CloudsFollowTheScrollAndScaleDownOverscroll(float position, float cloudsY) {
		NixLevelMapOptimizerV2 map = Shown();
		Scenes.Drag(map.scrollRect, position);
		// Inside the range the clouds move 600 per unit of scroll, so 0.5 gives -300. Overscroll
		// moves them a tenth as far, so -0.5 gives 30 and 1.5 gives -600 - 30 = -630.
		Assert.Equal(cloudsY, map.cloudsRoot.transform.localPosition.y, 3);
	}
}
