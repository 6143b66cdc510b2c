using System.Collections.Generic;
using UnityEngine;

public class ContentAssistant : MonoBehaviour {

	public static ContentAssistant main;

	public List<GameObject> prefabs = new List<GameObject>();

	void Awake() {
		main = this;
	}

	// A new instance of the prefab of that name.
	public GameObject GetItem(string key) {
		return(Instantiate(prefabs.Find(p => p.name == key)));
	}
}
