// The host's part, as Unity would load the scenes: builds each scene's objects, with blank
// placeholder prefabs kept under an inactive holder, and sets the values that the inspector would.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes {
	/// <summary>
	/// The root of the current scene; the next Load destroys it at once, so FindObjectsOfType never
	/// finds objects of two scenes.
	/// </summary>
	static GameObject loaded;

	// Unloads the scene loaded before; the new one wakes when its root is activated, once built.
	static GameObject Load(string name) {
		if (loaded) Object.DestroyImmediate(loaded);
		loaded = Make(name, null);
		// The root stays inactive while the scene is built, because scripts wake only once they
		// are active in the hierarchy; Awake and OnEnable thus run after every field below is set,
		// when the caller activates the root.
		loaded.SetActive(false);
		return loaded;
	}

	/// <summary>
	/// Every object gets a RectTransform, and a null parent makes it a root; parts are added in the
	/// order given.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] parts) {
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent);
		foreach (Type part in parts) go.AddComponent(part);
		return go;
	}

	static RectTransform Rect(GameObject go, float x, float y, float width, float height) {
		RectTransform rt = go.GetComponent<RectTransform>();
		// Position and size are what the map and the scroll read back as the object's place and
		// rect.
		rt.anchoredPosition = new Vector2(x, y);
		rt.sizeDelta = new Vector2(width, height);
		return rt;
	}

	// A level of 6 x 6 with 4 colours.
	public static void LoadField() {
		GameObject root = Load("Field");
		GameObject prefabs = Make("Prefabs", root.transform);
		// An inactive holder keeps the prefabs' scripts from waking or starting and hides them
		// from FindObjectsOfType; Instantiate's clones are roots, so they wake on their own.
		prefabs.SetActive(false);
		// The LinkFieldAssistant is found through its FieldAssistant base type.
		FieldAssistant field = Make("Field", root.transform, typeof(LinkFieldAssistant)).GetComponent<FieldAssistant>();
		ContentAssistant content = Make("Content", root.transform, typeof(ContentAssistant)).GetComponent<ContentAssistant>();
		// There is one prefab per kind and colour, 5 times 6 = 30 in all, named kind plus colour
		// (e.g. "SimpleBombBlue"); GetNewSimpleChip looks up "SimpleChip" plus the colour.
		foreach (string kind in new[] { "SimpleChip", "SimpleBomb", "VerticalBomb", "HorizontalBomb", "ColorBomb" }) {
			for (int id = 0; id < field.chipTypes.Length; id++) {
				GameObject prefab = Make(kind + field.chipTypes[id], prefabs.transform, typeof(Chip));
				prefab.GetComponent<Chip>().id = id;
				prefab.GetComponent<Chip>().chipType = kind;
				// Only plain chips get the SimpleChip script.
				if (kind == "SimpleChip") prefab.AddComponent<SimpleChip>();
				content.prefabs.Add(prefab);
			}
		}
		GameObject drop = Make("BombDrop", prefabs.transform, typeof(BombDrop));
		// The drop prefab is inactive itself, so its clones start inactive and show only when
		// StartBombDrop activates them.
		drop.SetActive(false);
		Make("GameManager", root.transform, typeof(GameManager)).GetComponent<GameManager>().BombDropPrefab = drop;
		Make("Session", root.transform, typeof(SessionAssistant));
		Make("Bot", root.transform, typeof(BadAssBot));
		// This must be set before the first frame, when FieldAssistant's Start reads it.
		LevelProfile.main = new LevelProfile { width = 6, height = 6, chipCount = 4 };
		// Activation wakes every script: the statics are set and SessionAssistant shuffles its
		// colours.
		root.SetActive(true);
	}

	// A canvas of 480 x 800; three pack tiles of two kinds, a final tile, three clouds; levels 0 to 4
	// unlocked.
	public static NixLevelMapOptimizerV2 LoadMap() {
		GameObject root = Load("LevelSelector");
		GameObject prefabs = Make("Prefabs", root.transform);
		prefabs.SetActive(false);
		GameObject canvas = Make("Canvas", root.transform, typeof(Canvas));
		Rect(canvas, 0, 0, 480, 800);
		GameObject scroll = Make("Scroll", canvas.transform, typeof(ScrollRect), typeof(Mask));
		Rect(scroll, 0, 0, 480, 800);
		GameObject clouds = Make("Clouds", canvas.transform, typeof(NixLevelMapCloudV2));
		NixLevelMapOptimizerV2 map = Make("Map", scroll.transform, typeof(NixLevelMapOptimizerV2)).GetComponent<NixLevelMapOptimizerV2>();
		map.scrollRect = scroll.GetComponent<ScrollRect>();
		// The content starts 480 wide with a height of 0, which the map sets when it is built.
		map.scrollRect.content = Rect(map.gameObject, 0, 0, 480, 0);
		// The cloud mover follows every scroll change, so each Drag moves the clouds too.
		map.scrollRect.onValueChanged.AddListener(clouds.GetComponent<NixLevelMapCloudV2>().moveMe);
		Make("SelectorManager", root.transform, typeof(NixLevelSelectorManagerV2)).GetComponent<NixLevelSelectorManagerV2>().scrollRect = map.scrollRect;
		map.scrollMask = scroll.GetComponent<Mask>();
		map.rtRoot = canvas.GetComponent<RectTransform>();
		map.cloudsRoot = clouds;
		// Two background kinds: TileA holds 3 level points and TileB holds 2.
		map.prefabBackground = new GameObject[] { Tile(prefabs, "TileA", 3), Tile(prefabs, "TileB", 2) };
		// The final tile holds no level points.
		map.prefabBackgroundLast = Tile(prefabs, "TileLast", 0);
		GameObject cloud = Make("Cloud", prefabs.transform, typeof(Image), typeof(NixLevelCloudItem));
		Rect(cloud, 0, 0, 480, 300);
		cloud.GetComponent<NixLevelCloudItem>().height = 300;
		map.prefabCloud = new GameObject[] { cloud };
		map.prefabLevelButton = Make("LevelButton", prefabs.transform, typeof(NixLevelButton));
		map.levelPacksAmount = 3;
		map.cloudsAmount = 3;
		map.maxItemsAmount = 100;
		// The back colours are blue, green and red; the cloud colours are white, grey and black.
		map.backColors = new Color[] { new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 0, 0) };
		map.cloudColors = new Color[] { new Color(1, 1, 1), new Color(0.5f, 0.5f, 0.5f), new Color(0, 0, 0) };
		LevelsManagerPrefab levels = Make("LevelsManager", root.transform, typeof(LevelsManagerPrefab)).GetComponent<LevelsManagerPrefab>();
		for (int i = 0; i < 8; i++) {
			// Levels 0 to 4 are unlocked. Stars are 3 - i % 2 for i below 4, giving 3, 2, 3, 2,
			// and 0 after that; the target is Score for i = 0, 3 and 6 and Collect otherwise.
			levels.levels.Add(new LevelInfo { Unlocked = i < 5, Stars = i < 4 ? 3 - i % 2 : 0, target = i % 3 == 0 ? "Score" : "Collect" });
		}
		root.SetActive(true);
		return map;
	}

	static GameObject Tile(GameObject prefabs, string name, int points) {
		GameObject tile = Make(name, prefabs.transform, typeof(Image), typeof(NixLevelMapItem));
		Rect(tile, 0, 0, 480, 400);
		NixLevelMapItem item = tile.GetComponent<NixLevelMapItem>();
		item.height = 400;
		item.levelPoints = new GameObject[points];
		for (int k = 0; k < points; k++) {
			item.levelPoints[k] = Make("Point" + k, tile.transform);
			// Point k sits at (80 + 150k, 60 + 120k): (80, 60), (230, 180), (380, 300), all inside
			// the 480 x 400 tile.
			Rect(item.levelPoints[k], 80 + 150 * k, 60 + 120 * k, 0, 0);
		}
		Rect(Make("Mini", tile.transform, typeof(NixLevelMapMiniItem)), 400, 350, 40, 40);
		return tile;
	}

	// Shows a map built while its object was active: hides it, shows it again and plays a frame.
	public static void Show(GameObject map) {
		// Turning the object off and on makes its scripts get OnDisable and then OnEnable; the
		// frame then starts any script not yet started.
		map.SetActive(false);
		map.SetActive(true);
		Application.PlayFrame();
	}

	// The user's drag, which Unity's ScrollRect carries out: the content moves, then
	// onValueChanged is sent.
	public static void Drag(ScrollRect scrollRect, float position) {
		// Setting the position sends no event, so it is sent next, after the content has moved,
		// and listeners read the new position.
		scrollRect.verticalNormalizedPosition = position;
		scrollRect.onValueChanged.Invoke(new Vector2(0, position));
	}

	// A shop panel 400 wide.
	public static GridLayoutGroup LoadShop() {
		GameObject root = Load("Shop");
		GameObject panel = Make("ShopPanel", root.transform, typeof(GridLayoutGroup), typeof(NixShopGridWidthFitter));
		Rect(panel, 0, 0, 400, 600);
		// Activation sends Awake and OnEnable, but no frame is played, so Start has not run when
		// cellSize is read.
		root.SetActive(true);
		return panel.GetComponent<GridLayoutGroup>();
	}

	// Buttons for two listed games and one left at None, on a device as the arguments say.
	public static void LoadOtherGames(bool easter, bool amazon) {
		// The device values are set before the scene wakes, so they are in place when its scripts
		// first run.
		AndroidPlugin.Core.PackageName = "com.renrivan.game.ThisGame";
		AndroidPlugin.Core.amazonDevice = amazon;
		GameObject root = Load("OtherGames");
		Make("GameTypeManager", root.transform, typeof(GameTypeManager)).GetComponent<GameTypeManager>().IsBlobPartyEaster2016 = easter;
		// Two listed games and one at None; each button is named after its enum value, e.g.
		// "MagicMatch3".
		foreach (OtherGameButton.enumOtherGameName game in new[] { OtherGameButton.enumOtherGameName.MagicMatch3, OtherGameButton.enumOtherGameName.IceMatch, OtherGameButton.enumOtherGameName.None }) {
			OtherGameButton button = Make(game.ToString(), root.transform, typeof(Button), typeof(Image), typeof(Text), typeof(OtherGameButton)).GetComponent<OtherGameButton>();
			button.OtherGameName = game;
			button.icon = button.GetComponent<Image>();
			button.gameName = button.GetComponent<Text>();
			button.gameName.text = game.ToString();
		}
		root.SetActive(true);
	}
}
