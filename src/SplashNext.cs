/*
 * Waits 1.75 seconds after start, then loads the MainMenu scene.
 */
using UnityEngine;

public class SplashNext : MonoBehaviour {

	void Start () {
		Invoke ("LoadGame", 1.75f);
	}

	void LoadGame() {
		Application.LoadLevel ("MainMenu");
	}
}
