/*
 * Controls one music AudioSource's volume. enableFadeOut starts a fade in Update that ends by
 * destroying the object, and the menu pair scales the volume down and then back.
 */
using UnityEngine;

// on a music object: fades it out and ends it, quiets it while the menu is open
public class isMusic : MonoBehaviour {
	public bool isMainMenu;
	public float fadeTime = 1f;
	public float menuVolume = 0.3f;

	private bool fadeOut;
	private bool inMenu;
	private float gameVolume;

	void Awake () {
		isMainMenu = engine.Instance.currentScene == "main_menu";
	}

	void Update () {
		if (!fadeOut) {
			return;
		}
		// The volume drops one full unit per fadeTime seconds: from 0.6 with fadeTime 1, it
		// reaches 0 after 0.6 s.
		GetComponent<AudioSource>().volume -= Time.deltaTime / fadeTime;
		if (GetComponent<AudioSource>().volume <= 0) {
			GetComponent<AudioSource>().volume = 0;
			Destroy(gameObject);
		}
	}

	public void enableFadeOut () {
		fadeOut = true;
	}

	public void fromGameToMenu () {
		// The guard stops a second call from scaling again: 0.8 goes to 0.24 once, not on to
		// 0.072.
		if (inMenu) {
			return;
		}
		inMenu = true;
		gameVolume = GetComponent<AudioSource>().volume;
		GetComponent<AudioSource>().volume = gameVolume * menuVolume;
	}

	public void fromMenuToGame () {
		if (inMenu) {
			GetComponent<AudioSource>().volume = gameVolume;
		}
		inMenu = false;
	}
}
