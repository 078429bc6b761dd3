using UnityEngine;

// an item of the inventory bar: a click selects it, holding opens its action interface;
// the selected copy (onMouse) follows the mouse
public class inventory_object : MonoBehaviour {
	public string sceneObjectName;
	public Animator anim;
	public bool onMouse;
	public float holdTime = 1.0f;

	private float pressTime = -1;

	void Awake () {
		anim = GetComponent<Animator>();
	}

	// a taken item lives in the bar, which outlives the scene
	void Start () {
		if (!onMouse) transform.parent = game_interface.Instance.inventoryObject.transform;
	}

	void Update () {
		if (!onMouse) return;
		Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3(mouse.x, mouse.y, transform.position.z);
	}

	void OnMouseDown () {
		if (game_interface.Instance.clickTaken()) return;
		pressTime = Time.time;
		game_interface.Instance.showInventoryHoldProgressBar(gameObject);
	}

	void OnMouseDrag () {
		if (pressTime < 0 || Time.time - pressTime < holdTime) return;
		pressTime = -1;
		game_interface.Instance.inventory_object_clicked(gameObject, true);
	}

	void OnMouseUp () {
		if (pressTime < 0) return;
		pressTime = -1;
		game_interface.Instance.inventory_object_clicked(gameObject);
	}
}
