using UnityEngine;

public class inventory_object : MonoBehaviour {
	public string sceneObjectName;
	public Animator anim;
	public bool onMouse;
}
