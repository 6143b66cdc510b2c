/*
 * Exposes the map's ScrollRect through a static Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class NixLevelSelectorManagerV2 : MonoBehaviour
{
    public static NixLevelSelectorManagerV2 Instance;

    public ScrollRect scrollRect;

    private void Awake()
    {
        Instance = this;
    }
}
