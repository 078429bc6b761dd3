using UnityEngine;

public class minigame_terminal_training_pic_select : MonoBehaviour {
	public void switchParameter () {
	}
}
