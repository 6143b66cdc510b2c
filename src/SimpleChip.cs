/*
 * Marks a plain chip and caches its Chip in Awake.
 */
using UnityEngine;

public class SimpleChip : MonoBehaviour {

	public Chip chip;
	public bool matching;

	void Awake() {
		chip = GetComponent<Chip>();
	}
}
