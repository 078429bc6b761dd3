using UnityEngine;

public class buttonHandler : MonoBehaviour {
	public string buttonType;
}
