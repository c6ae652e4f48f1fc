/*
 * Plays the game-over music, then polls input each frame: Fire1 restarts the Sandbox scene and
 * Cancel returns to the title screen.
 */
using UnityEngine;

public class GameOverScreen : MonoBehaviour {

	void Start () {
		Camera.main.GetComponent<AudioSource>().clip = ResourceLibrary.GetResource<AudioClip>("BGMGameOver");
		Camera.main.GetComponent<AudioSource>().Play();
	}

	void Update () {
		if (Input.GetButton("Fire1")) {
			Application.LoadLevel("Sandbox");
		}
		if (Input.GetButton("Cancel")) {
		    Application.LoadLevel("Title Screen");
		}
	}
}
