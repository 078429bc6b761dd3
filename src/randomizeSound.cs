using UnityEngine;

// kept by soundManager on an object with several AudioSources: the one played last, and whether they go in order
public class randomizeSound : MonoBehaviour {
	public int lastAudio;
	public bool playInOrder;
}
