/*
 * Routes a click on a button to exactly one handler, trying cases in a fixed order and stopping at
 * the first match. A click that game_interface reports as taken is dropped. Otherwise the held
 * item, message window, hint, share and main-menu cases come first, then LOOK/USE/TALK, then a
 * minigame in the scene, and last game_interface.interface_button_clicked.
 */
using UnityEngine;

// a clickable button: the click goes to what its scene has
public class buttonHandler : MonoBehaviour {
	public string buttonType = string.Empty;
	public int slotNum;

	void OnMouseDown () {
		game_interface gi = game_interface.Instance;
		if (gi.clickTaken()) return;
		if (gameObject == gi.itemTaken) { gi.showItemInInventory(); return; }
		if (gameObject == gi.msgWindow) { gi.hideMessage(); return; }
		if (name == "hint_button") { gi.markObjects(); return; }
		if (GetComponent<FacebookShareScore>() != null) { GetComponent<FacebookShareScore>().ShareScoreOnFB(engine.Instance.gameTime); return; }
		if (transform.root.name == "scene_mainmenu") {
			transform.root.GetComponent<mainmenu>().pressMenuButton(name, slotNum);
			return;
		}
		if (buttonType == "LOOK" || buttonType == "USE" || buttonType == "TALK") {
			gi.interface_button_clicked(gameObject);
			gi.hideActionInterface(buttonType);
			return;
		}
		if (buttonType != string.Empty) {
			// the scene's terminal or minigame
			if (send<S1E1_lab_hanged_terminal>(buttonType) || send<S1E2_minigame_locator>(buttonType)) return;
			if (send<S1E1_flashback_minigame_video>(gameObject) || send<S1E1_lab_minigame_cupboard>(gameObject) || send<S1E1_lab_pins>(gameObject)) return;
			if (send<S1E1_training_room_minigame_box>(gameObject) || send<S1E2_minigame_card>(gameObject) || send<S1E2_minigame_console>(gameObject) || send<S1E2_minigame_map>(gameObject)) return;
		}
		gi.interface_button_clicked(gameObject);
	}

	// the hint button: the marks go when it is released
	void OnMouseUp () {
		if (name == "hint_button") game_interface.Instance.deMarkObjects();
	}

	/// <summary>
	/// Returns true when an instance of T exists and checkButton was sent to it, so the caller
	/// stops there.
	/// </summary>
	bool send<T> (object value) where T : MonoBehaviour {
		T minigame = FindObjectOfType<T>();
		if (minigame == null) return false;
		minigame.SendMessage("checkButton", value);
		return true;
	}
}
