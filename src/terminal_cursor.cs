using UnityEngine;

public class terminal_cursor : MonoBehaviour {
	public void setNewText (string text) {
	}
}
