/*
 * Holds the level list behind a static Instance; getLevelInfo indexes it directly, so an index out
 * of range throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelsManagerPrefab : MonoBehaviour
{
    public static LevelsManagerPrefab Instance;

    public List<LevelInfo> levels = new List<LevelInfo>();

    private void Awake()
    {
        Instance = this;
    }

    public LevelInfo getLevelInfo(int idx)
    {
        return levels[idx];
    }
}
