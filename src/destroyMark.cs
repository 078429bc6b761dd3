using UnityEngine;

// on a hint mark (game_interface.mark_item): it goes once the marks are off
public class destroyMark : MonoBehaviour {
	void Update () {
		if (!game_interface.Instance.markedObjects) Destroy(gameObject);
	}
}
