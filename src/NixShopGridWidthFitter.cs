using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stretches each grid cell to the panel's current width, keeping a fixed height of 72, every time
/// the object is enabled.
/// </summary>
public class NixShopGridWidthFitter : MonoBehaviour {

void OnEnable () {
		this.GetComponent<GridLayoutGroup>().cellSize = new Vector2(this.GetComponent<RectTransform>().rect.width, 72f);
	}

	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

}
