using UnityEngine;

/// <summary>
/// A background tile of the map: where its level buttons stand, and its height.
/// </summary>
public class NixLevelMapItem : MonoBehaviour
{
    public GameObject[] levelPoints;
    public float height;
}
