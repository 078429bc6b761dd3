using UnityEngine;

public class textBase : MonoBehaviour {
	public static textBase Instance;

	void Awake () {
		Instance = this;
	}

	public string getTextByID (string textId, int lineLength = 30) {
		return "not_found";
	}

	public string getTextFullID (string textId) {
		return "not_found";
	}

	public void parseAdditionalText (int epNum) {
	}
}
