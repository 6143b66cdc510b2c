using UnityEngine;

/// <summary>
/// Marks a small decoration of a map tile.
/// </summary>
public class NixLevelMapMiniItem : MonoBehaviour
{
}
