using UnityEngine;

// The bot that plays levels by itself; its play is not in these files.
public class BadAssBot : MonoBehaviour {

	public static BadAssBot ins;

	public bool isBotActive;
	public bool isMovieBot;

	void Awake() {
		ins = this;
	}
}
