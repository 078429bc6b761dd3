using UnityEngine;

public class bartonEmotions : MonoBehaviour {
	public void setBartonEmotion (string text) {
	}
}
