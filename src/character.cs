using UnityEngine;

public class character : MonoBehaviour {
	public static character Instance;
	public bool scriptMoving;
	public bool forbidToMove;
	public bool charBlocked;

	void Awake () {
		Instance = this;
	}

	public void checkCamera () {
	}

	public void setMovement (Vector2 movePoint, Vector3 objectPosition, bool isObject) {
	}

	public void setCharacterState (string state) {
	}

	public void flip () {
	}

	public void stopCharacter () {
	}

	public bool checkCurrentCharState (string state) {
		return false;
	}

	public void setOddyEmotion (string text) {
	}
}
