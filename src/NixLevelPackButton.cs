using UnityEngine;

/// <summary>
/// Marks a pack button on the map.
/// </summary>
public class NixLevelPackButton : MonoBehaviour
{
}
