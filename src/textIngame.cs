using UnityEngine;

// a text object: its TextMesh (and its shadow child's) shows the text whose id is its object's name
public class textIngame : MonoBehaviour {
	public bool assignText;

	void Start () {
		if (assignText) assignTextNow();
	}

	public void assignTextNow () {
		string text = textBase.Instance.getTextByID(gameObject.name);
		GetComponent<TextMesh>().text = text;
		if (transform.childCount > 0 && transform.GetChild(0).GetComponent<TextMesh>() != null) {
			transform.GetChild(0).GetComponent<TextMesh>().text = text;
		}
	}
}
