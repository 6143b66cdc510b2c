/*
 * Builds a vertically scrolling level map from repeated background tiles, level buttons placed on
 * each tile's level points and a separate cloud layer. It then keeps only the parts near the view
 * active as the ScrollRect moves. InitMap instantiates everything and fills the five tracked lists
 * sorted by height, and cleanUp destroys whatever those lists hold. OnEnable loads lock and star
 * state into the buttons, subscribes OnScroll, runs it once and moves the content so the highest
 * reachable unlocked level sits mid-screen. Each scroll event culls buttons, pack buttons, tiles,
 * clouds and mini items with one pass per list, and blends tile and cloud colours by scroll
 * position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NixLevelMapOptimizerV2 : MonoBehaviour
{
    public NixItemsForManager.enumSelectorType selectorType = NixItemsForManager.enumSelectorType.Levels;

    public ScrollRect scrollRect;
    /// <summary>
    /// Culling margin in canvas units. Items stay active down to twice this below the window's
    /// lower edge and up to once this above its upper edge. InitMap declares a local offset that
    /// shadows this field.
    /// </summary>
    public int offset = 50;
    /// <summary>
    /// These lists are filled by InitMap and sorted by ascending local y. Every culling pass relies
    /// on that order to split each list into hidden, visible and hidden runs.
    /// </summary>
    public List<NixLevelPackButton> packs = new List<NixLevelPackButton>();
    public List<NixLevelButton> levels = new List<NixLevelButton>();
    public List<NixLevelMapItem> mapItems = new List<NixLevelMapItem>();
    public List<NixLevelMapMiniItem> miniMapItems = new List<NixLevelMapMiniItem>();
    public List<NixLevelCloudItem> cloudItems = new List<NixLevelCloudItem>();
    /// <summary>
    /// Rect of the cloud layer, which is also grown in InitMap. Cloud culling measures against this
    /// rect's position rather than against the scroll content.
    /// </summary>
    private RectTransform cloudRect;

    public GameObject[] prefabBackground;
    public GameObject[] prefabCloud;
    public GameObject prefabBackgroundLast;
    public GameObject prefabLevelButton;
    public GameObject prefabPackButton;
    public GameObject cloudsRoot;
    public RectTransform rtRoot;
    /// <summary>
    /// Counts every level point visited in InitMap, including points past maxItemsAmount, so each
    /// button's index stays tied to point order.
    /// </summary>
    private int levelIdxCounter;
    private int levelUnlockedCounter;
    /// <summary>
    /// Number of tiles that carry level points. InitMap also adds one tile below them, one
    /// repeating tile on top, and the optional last tile.
    /// </summary>
    public int levelPacksAmount = 10;
    public int cloudsAmount = 10;

    public Material backgroundMaterial;
    public Material cloudMaterial;

    private RectTransform thisRect;

    /// <summary>
    /// Colour stops blended by scroll position. Each array needs at least two entries, because the
    /// blend divides by Length - 1 and reads index intIdx + 1.
    /// </summary>
    public Color[] backColors;
    public Color[] cloudColors;

    public GameObject tmpParentOutOfHierarchy;

    /// <summary>
    /// Level index given to the first button created. Each later button gets this value plus its
    /// point order.
    /// </summary>
    [HideInInspector]
    public int levelIdxStart;

    /// <summary>
    /// Cap on the number of level buttons InitMap creates. Points beyond the cap stay empty but
    /// still consume an index.
    /// </summary>
    [HideInInspector]
    public int maxItemsAmount;

    /// <summary>
    /// Top and bottom insets that InitMap applies to the ScrollRect's rect.
    /// </summary>
    public int topMargin;
    public int bottomMargin;

    public Mask scrollMask;

    /// <summary>
    /// Destroys, with DestroyImmediate (which also works outside play mode), every object the lists
    /// still reference, then empties the lists. Entries already destroyed test false through
    /// Unity's bool conversion and are skipped. If a mini item sat under a tile destroyed earlier
    /// in this method, its reference is already gone by the time its own loop runs.
    /// </summary>
    public void cleanUp()
    {
        for (int i = 0; i < packs.Count; i++)
        {
            if (packs[i])
                DestroyImmediate(packs[i].gameObject);
        }
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i])
                DestroyImmediate(levels[i].gameObject);
        }
        for (int i = 0; i < mapItems.Count; i++)
        {
            if (mapItems[i])
                DestroyImmediate(mapItems[i].gameObject);
        }
        for (int i = 0; i < miniMapItems.Count; i++)
        {
            if (miniMapItems[i])
                DestroyImmediate(miniMapItems[i].gameObject);
        }
        for (int i = 0; i < cloudItems.Count; i++)
        {
            if (cloudItems[i])
                DestroyImmediate(cloudItems[i].gameObject);
        }
        packs.Clear();
        levels.Clear();
        mapItems.Clear();
        miniMapItems.Clear();
        cloudItems.Clear();
    }

    /// <summary>
    /// Builds the tiles and level buttons under this object and the clouds under cloudsRoot,
    /// growing both rects by the tiles they count. It then rebuilds the tracked lists from the
    /// hierarchy. It does not call cleanUp, so running it twice leaves a second set of objects.
    /// </summary>
    public void InitMap()
    {
        levelIdxCounter = 0;
        levelUnlockedCounter = 0;

        // Layout here uses scale 1 and the root's own size as the screen. OnEnable later replaces
        // these with the canvas scale and a fixed size.
        scaleFactor = 1;
        ScreenHeight = scaleFactor * rtRoot.sizeDelta.y;
        ScreenWidth = scaleFactor * rtRoot.sizeDelta.x;

        thisRect = GetComponent<RectTransform>();
        // Height restarts at zero and grows below by the height of each counted tile.
        thisRect.sizeDelta = new Vector2(thisRect.sizeDelta.x, 0);

        cloudRect = cloudsRoot.GetComponent<RectTransform>();

        // Local shadow of the offset field: it adds one extra loop pass when a last tile is set.
        int offset = 0;
        if (prefabBackgroundLast != null)
            offset = 1;

        // With 10 packs and a last tile, i runs from -1 to 11. Tile -1 sits below the map, tiles 0
        // to 9 carry level points, tile 10 is the last tile, and tile 11 is a repeating tile on
        // top. Without a last tile, i runs from -1 to 10.
        for (int i = -1; i < levelPacksAmount + 1 + offset; i++)
        {
            GameObject obj;
            if (prefabBackgroundLast != null && (i == levelPacksAmount))
            {
                obj = Instantiate(prefabBackgroundLast);
                obj.transform.SetParent(transform);
                // Each new tile moves to the front of the sibling order. Later tiles therefore
                // draw behind earlier ones, and every tile draws behind the buttons appended after
                // it.
                obj.transform.SetSiblingIndex(0);
                obj.name = "MapLast";
                obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * obj.GetComponent<RectTransform>().sizeDelta.y);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
            else
            {
                // Mathf.Abs keeps the prefab index non-negative for i = -1, where C#'s remainder
                // is negative. With 3 prefabs, -1 % 3 is -1, so tile -1 uses prefab 1.
                obj = Instantiate(prefabBackground[Mathf.Abs(i % prefabBackground.Length)]);
                obj.transform.SetParent(transform);
                obj.transform.SetSiblingIndex(0);
                obj.name = "Map" + Common.int2String0000(i);
                // Tiles stack at multiples of their own height, so tile i sits at y = i × height.
                obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * obj.GetComponent<RectTransform>().sizeDelta.y);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }

            // Only tiles 0 to levelPacksAmount - 1 get level buttons.
            if (i > -1 && i < levelPacksAmount)
            {
                NixLevelMapItem mapItem = obj.GetComponent<NixLevelMapItem>();
                int max = -1;

                if (selectorType == NixItemsForManager.enumSelectorType.Levels)
                {
                    for (int j = 0; j < mapItem.levelPoints.Length; j++)
                    {
                        int levelIdx = levelIdxStart + levelUnlockedCounter;

                        if (LevelsManagerPrefab.Instance.getLevelInfo(levelIdx).Unlocked && (levelIdx > max))
                        {
                            max = levelIdx;
                        }
                        levelUnlockedCounter++;
                    }
                }

                // Points are taken in the order of the tile's levelPoints array, and that order
                // decides which level index each button gets.
                for (int j = 0; j < mapItem.levelPoints.Length; j++)
                {
                    if (selectorType == NixItemsForManager.enumSelectorType.Levels)
                    {
                        // Once maxItemsAmount buttons exist, further points get no button, but
                        // levelIdxCounter still advances below.
                        if (maxItemsAmount > levelIdxCounter)
                        {
                            GameObject tmpLevel = Instantiate(prefabLevelButton);

                            tmpLevel.transform.SetParent(transform);
                            tmpLevel.name = "Map" + Common.int2String00(i) + "LevelIdx" + Common.int2String0000(levelIdxCounter + levelIdxStart);
                            tmpLevel.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                            // The point's x is used as is. Its y is added to the tile's y, because
                            // the button is parented to the map, not to the tile.
                            tmpLevel.GetComponent<RectTransform>().anchoredPosition = new Vector2(mapItem.levelPoints[j].GetComponent<RectTransform>().anchoredPosition.x, obj.GetComponent<RectTransform>().anchoredPosition.y + mapItem.levelPoints[j].GetComponent<RectTransform>().anchoredPosition.y);

                            // Buttons start locked, with no stars and no current-level flag.
                            // OnEnable fills in the real state.
                            tmpLevel.GetComponent<NixLevelButton>().setLevel(levelIdxStart + levelIdxCounter, false, 0, false);
                            tmpLevel.GetComponent<NixLevelButton>().setType(LevelsManagerPrefab.Instance.getLevelInfo(levelIdxStart + levelIdxCounter).target);
                        }
                        levelIdxCounter++;
                    }
                }
            }

            if (i > -1)
            {

                // Counts tiles 0 to levelPacksAmount - 1, plus the last tile when one is set. Tile
                // -1 and the topmost extra tile are left out of the height. Example: 10 packs of
                // height 1000 with no last tile give a height of 10000.
                if (i < (levelPacksAmount + ((prefabBackgroundLast != null) ? 1 : 0)))
                {
                    thisRect.sizeDelta = new Vector2(thisRect.sizeDelta.x, thisRect.sizeDelta.y + obj.GetComponent<RectTransform>().sizeDelta.y);
                }
            }

            // These insets are reapplied on every pass with the same values.
            scrollRect.GetComponent<RectTransform>().offsetMax = new Vector2(0, -topMargin);
            scrollRect.GetComponent<RectTransform>().offsetMin = new Vector2(0, bottomMargin);
        }

        cloudRect.sizeDelta = new Vector2(cloudRect.sizeDelta.x, 0);

        // Clouds also start at -1. With 10 clouds, i runs from -1 to 10, but only clouds 0 to 8
        // add to the cloud layer's height.
        for (int i = -1; i < cloudsAmount + 1; i++)
        {
            GameObject cloud;

            cloud = Instantiate(prefabCloud[Mathf.Abs(i % prefabCloud.Length)]);
            cloud.transform.SetParent(cloudsRoot.transform);
            cloud.transform.SetSiblingIndex(0);
            cloud.name = "Cloud" + Common.int2String0000(i);
            cloud.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * cloud.GetComponent<RectTransform>().sizeDelta.y);
            cloud.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            if (i > -1 && i < cloudsAmount - 1)
            {
                cloudRect.sizeDelta = new Vector2(cloudRect.sizeDelta.x, cloudRect.sizeDelta.y + cloud.GetComponent<RectTransform>().sizeDelta.y);
            }
        }

        // The lists are rebuilt from the hierarchy rather than from the objects created above.
        // This way they also include any pack buttons and mini items that come inside the tile
        // prefabs. GetComponentsInChildren without arguments skips inactive objects.
        packs = new List<NixLevelPackButton>(GetComponentsInChildren<NixLevelPackButton>());
        packs.Sort((NixLevelPackButton a, NixLevelPackButton b) => { return a.transform.localPosition.y.CompareTo(b.transform.localPosition.y); });

        levels = new List<NixLevelButton>(GetComponentsInChildren<NixLevelButton>());
        levels.Sort((NixLevelButton a, NixLevelButton b) => { return a.transform.localPosition.y.CompareTo(b.transform.localPosition.y); });

        mapItems = new List<NixLevelMapItem>(GetComponentsInChildren<NixLevelMapItem>());
        mapItems.Sort((NixLevelMapItem a, NixLevelMapItem b) => { return a.transform.localPosition.y.CompareTo(b.transform.localPosition.y); });

        miniMapItems = new List<NixLevelMapMiniItem>(GetComponentsInChildren<NixLevelMapMiniItem>());
        // Mini items sit one level down, so their height is their parent's y plus their own y. The
        // culling pass measures them the same way.
        miniMapItems.Sort((NixLevelMapMiniItem a, NixLevelMapMiniItem b) =>
        { return (a.transform.parent.localPosition.y + a.transform.localPosition.y).CompareTo(b.transform.parent.localPosition.y + b.transform.localPosition.y); });

        cloudItems = new List<NixLevelCloudItem>(cloudsRoot.GetComponentsInChildren<NixLevelCloudItem>());
        cloudItems.Sort((NixLevelCloudItem a, NixLevelCloudItem b) => { return a.transform.localPosition.y.CompareTo(b.transform.localPosition.y); });

    }

    /// <summary>
    /// Copy of levels sorted by object name in Start.
    /// </summary>
    public List<NixLevelButton> levels_ordered;

    /// <summary>
    /// Runs each time the map is enabled and relies on the lists InitMap filled; as public fields,
    /// these are serialized with the object. From here on, culling uses the canvas scale factor and
    /// a fixed 800 by 480 screen instead of the sizes InitMap measured.
    /// </summary>
    private void OnEnable()
    {
        scaleFactor = rtRoot.GetComponent<Canvas>().scaleFactor;

        ScreenHeight = 800;
        ScreenWidth = 480;

        thisRect = GetComponent<RectTransform>();
        cloudRect = cloudsRoot.GetComponent<RectTransform>();


        // Finds the highest unlocked index among levels.Count consecutive indices starting at
        // levelIdxStart. If no level is unlocked, max stays -10.
        int max = -10;
        levelUnlockedCounter = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            int levelIdx = levelIdxStart + levelUnlockedCounter;

            if (LevelsManagerPrefab.Instance.getLevelInfo(levelIdx).Unlocked && (levelIdx > max))
            {
                max = levelIdx;
            }
            levelUnlockedCounter++;
        }

        // The last argument marks only the button whose index equals that highest unlocked index.
        for (int i = 0; i < levels.Count; i++)
        {
            levels[i].setLevel(
                levels[i].levelIdx,
                LevelsManagerPrefab.Instance.getLevelInfo(levels[i].levelIdx).Unlocked,
                LevelsManagerPrefab.Instance.getLevelInfo(levels[i].levelIdx).Stars,
                (levels[i].levelIdx == max)
                );
        }


        // Removing the listener first keeps repeated enables from stacking duplicate OnScroll
        // listeners.
        scrollRect.onValueChanged.RemoveListener(OnScroll);
        scrollRect.onValueChanged.AddListener(OnScroll);

        // Jumps to the bottom of the map and culls immediately, since no scroll event has fired
        // yet.
        scrollRect.verticalNormalizedPosition = 0;
        OnScroll(new Vector2(0, 0));

        OnScrollLevelBackColor();


        // Walks the buttons from the lowest upward and stops at the first locked one, so unlocked
        // buttons above a locked one are not reached. If the first button is locked, lastPosition
        // stays zero.
        int lastIndex = 0;
        Vector3 lastPosition = Vector3.zero;
        for (int i = 0; i < levels.Count; i++)
        {
            if (!levels[i].isLocked)
            {
                lastIndex = i;
                lastPosition = levels[i].transform.localPosition;
            }
            else
                break;
        }

        RectTransform content = scrollRect.content;
        Vector3 prevPos = content.transform.localPosition;
        // Shifts the content so that button lands at half the root's height. Example: with a root
        // 800 high and the button at y 3000, the content's y changes by 400 - 3000 = -2600.
        prevPos.y += rtRoot.GetComponent<RectTransform>().rect.height / 2 - lastPosition.y;
        content.transform.localPosition = prevPos;


        // Sets an upward velocity of 50. With inertia enabled, the ScrollRect moves the content on
        // its next updates and raises onValueChanged, which culls again at the new position.
        scrollRect.velocity = (Vector2.up * 50);
    }

    /// <summary>
    /// Start runs after the first OnEnable, so this copy is taken from the same levels list that
    /// OnEnable set up.
    /// </summary>
    private void Start()
    {

        // reorder levels to be used for later use
        levels_ordered = new List<NixLevelButton>(levels);
        // String.Compare is culture-sensitive. The order follows the names InitMap gave the
        // buttons: map number first, then level index.
        levels_ordered.Sort((NixLevelButton a, NixLevelButton b) => { return System.String.Compare(a.gameObject.name, b.gameObject.name); });
    }

    /// <summary>
    /// Runs every culling pass, then recolours tiles and clouds from the current normalized
    /// position.
    /// </summary>
    private void OnScroll(Vector2 arg0)
    {
        OnScrollLevelButtons(arg0);
        OnScrollLevelPackButons(arg0);
        OnScrollLevelMaps(arg0);
        OnScrollLevelClouds(arg0);
        OnScrollLevelMiniMapItems(arg0);
        OnScrollLevelBackColor();
        OnScrollLevelCloudColor();
    }

    /// <summary>
    /// Blends linearly across backColors as the normalized position goes from 0 at the bottom to 1
    /// at the top. Example with 5 colours: each segment is 0.25 wide. At 0.6, d is 2.4, so colours
    /// 2 and 3 are blended at t = 0.1 / 0.25 = 0.4.
    /// </summary>
    private void OnScrollLevelBackColor()
    {
        float d = scrollRect.verticalNormalizedPosition * (backColors.Length - 1);
        // Clamping to Length - 2 keeps intIdx + 1 in range. Overscroll below 0 clamps to the first
        // segment, and Color.Lerp clamps the negative t there to 0.
        d = Mathf.Clamp(d, 0, backColors.Length - 2);
        int intIdx = (int)d;

        float intDistance = 1.0f / (backColors.Length - 1);
        float t = scrollRect.verticalNormalizedPosition % intDistance / intDistance;

        // The top and overscroll above it hold the final colour instead of letting the modulo wrap
        // around.
        if (scrollRect.verticalNormalizedPosition >= 1)
            t = 1;

        // Every tile gets the same colour, including inactive ones.
        for (int i = 0; i < mapItems.Count; i++)
        {
            mapItems[i].GetComponent<Image>().color = Color.Lerp(backColors[intIdx], backColors[intIdx + 1], t);
        }
    }

    /// <summary>
    /// Same blend as the background, using cloudColors and applied to every cloud.
    /// </summary>
    private void OnScrollLevelCloudColor()
    {
        float d = scrollRect.verticalNormalizedPosition * (cloudColors.Length - 1);
        d = Mathf.Clamp(d, 0, cloudColors.Length - 2);
        int intIdx = (int)d;

        float intDistance = 1.0f / (cloudColors.Length - 1);
        float t = scrollRect.verticalNormalizedPosition % intDistance / intDistance;

        if (scrollRect.verticalNormalizedPosition >= 1)
            t = 1;

        for (int i = 0; i < cloudItems.Count; i++)
        {
            cloudItems[i].GetComponent<Image>().color = Color.Lerp(cloudColors[intIdx], cloudColors[intIdx + 1], t);
        }
    }

    /// <summary>
    /// Single pass over levels, which must be sorted by ascending y. State 0 deactivates buttons
    /// below the lower bound, state 1 activates buttons up to the upper bound, and state 2
    /// deactivates the rest. On each state change, i-- makes the loop test the same button again
    /// under the next state.
    /// </summary>
    private void OnScrollLevelButtons(Vector2 arg0)
    {
        int state = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            switch (state)
            {
                case 0: // Upper Hide
                    // The lower bound is the content's negated y minus twice the offset, compared
                    // against scaled positions. Example: with the content at y -2000 and offset
                    // 50, buttons below 1900 are hidden.
                    if ((levels[i].transform.localPosition.y * scaleFactor) < -scrollRect.content.localPosition.y - (offset * 2))
                    {
                        // Only toggles a button when its state differs. Otherwise it clears the
                        // button's Transform.hasChanged flag.
                        if (levels[i].gameObject.activeSelf)
                            levels[i].gameObject.SetActive(false);
                        else
                            levels[i].gameObject.transform.hasChanged = false;
                    }
                    else
                    {
                        state++;
                        i--;
                    }
                    break;
                case 1: // Visible
                    // The upper bound is ScreenHeight plus offset above the content's negated y.
                    // With the numbers above and a height of 800, buttons from 1900 up to 2850
                    // stay active.
                    if (levels[i].transform.localPosition.y * scaleFactor < -scrollRect.content.localPosition.y + ScreenHeight + offset)
                    {
                        if (!levels[i].gameObject.activeSelf)
                            levels[i].gameObject.SetActive(true);
                        else
                            levels[i].gameObject.transform.hasChanged = false;
                    }
                    else
                    {
                        state++;
                        i--;
                    }
                    break;
                // Every button after the first one past the upper bound is hidden without being
                // tested.
                case 2: // Lower Hide
                    if (levels[i].gameObject.activeSelf)
                        levels[i].gameObject.SetActive(false);
                    else
                        levels[i].gameObject.transform.hasChanged = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Same three-state pass, applied to pack buttons.
    /// </summary>
    private void OnScrollLevelPackButons(Vector2 arg0)
    {
        int state = 0;
        for (int i = 0; i < packs.Count; i++)
        {
            switch (state)
            {
                case 0: // Upper Hide
                    if ((packs[i].transform.localPosition.y * scaleFactor) < -scrollRect.content.localPosition.y - (offset * 2))
                    {
                        if (packs[i].gameObject.activeSelf)
                            packs[i].gameObject.SetActive(false);
                        else
                            packs[i].gameObject.transform.hasChanged = false;
                    }
                    else
                    {
                        state++;
                        i--;
                    }
                    break;
                case 1: // Visible
                    if (packs[i].transform.localPosition.y * scaleFactor < -scrollRect.content.localPosition.y + ScreenHeight + offset)
                    {
                        if (!packs[i].gameObject.activeSelf)
                            packs[i].gameObject.SetActive(true);
                        else
                            packs[i].gameObject.transform.hasChanged = false;
                    }
                    else
                    {
                        state++;
                        i--;
                    }
                    break;
                case 2: // Lower Hide
                    if (packs[i].gameObject.activeSelf)
                        packs[i].gameObject.SetActive(false);
                    else
                        packs[i].gameObject.transform.hasChanged = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Same pass over tiles, except the lower bound is also lowered by each tile's height field. A
    /// tile whose position lies below the window by up to that height still stays active.
    /// </summary>
    private void OnScrollLevelMaps(Vector2 arg0)
    {
        int state = 0;
        for (int i = 0; i < mapItems.Count; i++)
        {
            switch (state)
            {
                case 0: // Upper Hide
                    if ((mapItems[i].transform.localPosition.y * scaleFactor) < -scrollRect.content.localPosition.y - (mapItems[i].height * scaleFactor) - (offset * 2))
                    {
                        if (mapItems[i].gameObject.activeSelf)
                            mapItems[i].gameObject.SetActive(false);
                        else
                            mapItems[i].gameObject.transform.hasChanged = false;
                    }
                    else
                    {
                        state++;
                        i--;
                    }
                    break;
                case 1: // Visible
                    if (mapItems[i].transform.localPosition.y * scaleFactor < -scrollRect.content.localPosition.y + ScreenHeight + offset)
                    {
                        if (!mapItems[i].gameObject.activeSelf)
                            mapItems[i].gameObject.SetActive(true);
                        else
                            mapItems[i].gameObject.transform.hasChanged = false;
                    }
                    else
                    {
                        state++;
                        i--;
                    }
                    break;
                case 2: // Lower Hide
                    if (mapItems[i].gameObject.activeSelf)
                        mapItems[i].gameObject.SetActive(false);
                    else
                        mapItems[i].gameObject.transform.hasChanged = false;
                    break;
            }
        }
    }

    /// <summary>
    /// The cloud pass measures against cloudRect's own position instead of the scroll content, and,
    /// like the tile pass, lowers the lower bound by each cloud's height.
    /// </summary>
    private void OnScrollLevelClouds(Vector2 arg0)
    {
        int state = 0;
        for (int i = 0; i < cloudItems.Count; i++)
        {
            switch (state)
            {
                case 0: // Upper Hide
                    if ((cloudItems[i].transform.localPosition.y * scaleFactor) < -cloudRect.localPosition.y - (cloudItems[i].height * scaleFactor) - (offset * 2))
                    {
                        if (cloudItems[i].gameObject.activeSelf)
                            cloudItems[i].gameObject.SetActive(false);
                        else
                            cloudItems[i].gameObject.transform.hasChanged = false;
                    }
                    else
                    {
                        state++;
                        i--;
                    }
                    break;
                case 1: // Visible
                    if (cloudItems[i].transform.localPosition.y * scaleFactor < -cloudRect.localPosition.y + ScreenHeight + offset)
                    {
                        if (!cloudItems[i].gameObject.activeSelf)
                            cloudItems[i].gameObject.SetActive(true);
                        else
                            cloudItems[i].gameObject.transform.hasChanged = false;
                    }
                    else
                    {
                        state++;
                        i--;
                    }
                    break;
                case 2: // Lower Hide
                    if (cloudItems[i].gameObject.activeSelf)
                        cloudItems[i].gameObject.SetActive(false);
                    else
                        cloudItems[i].gameObject.transform.hasChanged = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Uses parent y plus own y, matching how this list is sorted. Destroyed entries are skipped
    /// without changing state.
    /// </summary>
    private void OnScrollLevelMiniMapItems(Vector2 arg0)
    {
        int state = 0;
        for (int i = 0; i < miniMapItems.Count; i++)
        {
            if (!miniMapItems[i])
                continue;

            switch (state)
            {
                case 0: // Upper Hide
                    if (((miniMapItems[i].transform.parent.localPosition.y + miniMapItems[i].transform.localPosition.y) * scaleFactor) < -scrollRect.content.localPosition.y - (offset * 2))
                    {
                        if (miniMapItems[i].gameObject.activeSelf)
                            miniMapItems[i].gameObject.SetActive(false);
                        else
                            miniMapItems[i].gameObject.transform.hasChanged = false;
                    }
                    else
                    {
                        state++;
                        i--;
                    }
                    break;
                case 1: // Visible
                    if (miniMapItems[i])
                        if ((miniMapItems[i].transform.parent.localPosition.y + miniMapItems[i].transform.localPosition.y) * scaleFactor < -scrollRect.content.localPosition.y + ScreenHeight + offset)
                        {
                            if (!miniMapItems[i].gameObject.activeSelf)
                                miniMapItems[i].gameObject.SetActive(true);
                            else
                                miniMapItems[i].gameObject.transform.hasChanged = false;
                        }
                        else
                        {
                            state++;
                            i--;
                        }
                    break;
                case 2: // Lower Hide
                    if (miniMapItems[i].gameObject.activeSelf)
                        miniMapItems[i].gameObject.SetActive(false);
                    else
                        miniMapItems[i].gameObject.transform.hasChanged = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Set by InitMap and by OnEnable. The culling bounds read ScreenHeight and scaleFactor.
    /// </summary>
    float ScreenHeight;
    float ScreenWidth;
    float scaleFactor;
    int ScrollRatio;
}
