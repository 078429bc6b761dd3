using UnityEngine;

// a sound object ends itself destroyTime seconds after it starts
public class destroySound : MonoBehaviour {
	public float destroyTime = 5;

	void Start () {
		Destroy(gameObject, destroyTime);
	}
}
