/*
 * Moves this rect vertically by a normalized scroll value, damping any overshoot beyond 0 or 1 by
 * the shared scroll rect's elasticity.
 */
using UnityEngine;
using UnityEngine.UI;

public class NixLevelMapCloudV2 : MonoBehaviour {

    RectTransform rt;

    // Use this for initialization
    void Start () {
        rt = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update () {
    
    }

    public void moveMe(Vector2 v)
    {
        float y = v.y;
        // For example, elasticity 0.1 and y 1.5 give 1.05, which places the rect at -1.05 times
        // its height.
        if (y < 0)
        {
            y *= NixLevelSelectorManagerV2.Instance.scrollRect.elasticity;
        }
        else if (y > 1)
        {
            y = 1 + (y - 1) * NixLevelSelectorManagerV2.Instance.scrollRect.elasticity;
        }
        rt.localPosition = new Vector3(rt.localPosition.x, (rt.sizeDelta.y) * (-y), rt.localPosition.z);
    }
}
