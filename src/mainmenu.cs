using UnityEngine;

public class mainmenu : MonoBehaviour {
	public string currentScreen;
	public bool saving;

	public void refreshEps () {
	}

	public void refreshOptions () {
	}

	public void pressMenuButton (string buttonName, int slotNum) {
	}

	public void makeActive (string screen) {
	}
}
