using UnityEngine;

public class textIngame : MonoBehaviour {
	public bool assignText;

	public void assignTextNow () {
	}
}
