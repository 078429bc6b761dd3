using UnityEngine;

// an exit: a click walks Oddy to its pivot and uses it; pointing at it shows the exit cursor
public class changeLocationObject : MonoBehaviour {
	void OnMouseDown () {
		if (game_interface.Instance.clickTaken()) return;
		game_interface.Instance.interface_button_clicked(gameObject);
	}

	void OnMouseEnter () {
		Cursor.SetCursor(game_interface.Instance.cursorExit, Vector2.zero, CursorMode.Auto);
	}

	void OnMouseExit () {
		Cursor.SetCursor(game_interface.Instance.defaultCursor, Vector2.zero, CursorMode.Auto);
	}
}
