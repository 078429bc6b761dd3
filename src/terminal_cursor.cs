using UnityEngine;

// a terminal line: prints its text onto its TextMesh a few characters a frame
public class terminal_cursor : MonoBehaviour {
	public int charsPerFrame = 2;

	private string fullText = string.Empty;
	private int printed;

	public void setNewText (string text) {
		fullText = text;
		printed = 0;
		GetComponent<TextMesh>().text = string.Empty;
	}

	void Update () {
		if (printed >= fullText.Length) {
			return;
		}
		printed = System.Math.Min(printed + charsPerFrame, fullText.Length);
		GetComponent<TextMesh>().text = fullText.Substring(0, printed);
	}
}
