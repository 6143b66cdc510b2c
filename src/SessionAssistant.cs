using UnityEngine;

public class SessionAssistant : MonoBehaviour {

	public static SessionAssistant main;

	// Every colour id; the session shuffles them, and the first chipCount are the level's colours.
	public int[] colorMask = new int[] {0, 1, 2, 3, 4, 5};
	public bool isBurningEndLevel;

	void Awake() {
		main = this;
		Common.shuffleMe<int>(colorMask);
	}
}
