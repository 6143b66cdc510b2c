/*
 * Holds the bomb-drop prefab behind a static Instance set in Awake.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	public GameObject BombDropPrefab;

	void Awake() {
		Instance = this;
	}
}
