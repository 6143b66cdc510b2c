/*
 * Carries a cloud's height, set on its prefab.
 */
using UnityEngine;

public class NixLevelCloudItem : MonoBehaviour
{
    public float height;
}
