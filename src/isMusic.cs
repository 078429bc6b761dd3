using UnityEngine;

public class isMusic : MonoBehaviour {
	public bool isMainMenu;

	public void enableFadeOut () {
	}

	public void fromGameToMenu () {
	}

	public void fromMenuToGame () {
	}
}
