using UnityEngine;

public class minigame_terminal_room_parameters : MonoBehaviour {
	public void switchParameter () {
	}
}
