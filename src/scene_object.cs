using UnityEngine;

// an object of the scene: a click opens its action interface, pointing at it shows its name
public class scene_object : MonoBehaviour {
	public string sceneObjectName;
	public string initialState;

	void OnMouseDown () {
		if (game_interface.Instance.clickTaken()) return;
		game_interface.Instance.scene_object_clicked(gameObject);
	}

	void OnMouseEnter () {
		game_interface.Instance.onMouseName.transform.position = transform.position;
		game_interface.Instance.setTextToTextObject(game_interface.Instance.onMouseName, sceneObjectName);
	}

	void OnMouseExit () {
		game_interface.Instance.onMouseName.transform.position = new Vector2(0, -100);
	}
}
