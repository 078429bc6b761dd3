using UnityEngine;

// Barton's face: plays the emotion of a phrase's [[emo%barton_...]] tag
public class bartonEmotions : MonoBehaviour {
	public void setBartonEmotion (string text) {
		int start = text.IndexOf("[[emo%") + 6;
		GetComponent<Animator>().Play(text.Substring(start, text.IndexOf("]]", start) - start));
	}
}
