using UnityEngine;

public class scene_object : MonoBehaviour {
	public string sceneObjectName;
	public string initialState;
}
