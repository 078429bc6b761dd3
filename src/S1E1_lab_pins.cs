/*
 * Runs a drag-and-drop puzzle in which pieces under elements are picked up with a click, carried
 * with the mouse and dropped onto pins. The quest variable S1E1_LAB_PINS gates it: 0 ignores
 * clicks, 1 plays a line about the missing fan, and other values allow play. The first click on a
 * piece slides every piece into place, and then moves are allowed. A drop is refused if the piece
 * would hit a border or another piece. Once every pin is covered, the fan spins every frame.
 */
using UnityEngine;

public class S1E1_lab_pins : MonoBehaviour {
	private GameObject onMouse;
	/// <summary>
	/// Cleared for 0.1 s after each pick-up or drop, so the click that picks a piece up cannot also
	/// set it down.
	/// </summary>
	private bool canTake = true;
	private bool canPlay;
	private bool inOkPositions;
	private bool victory;
	public GameObject elements;
	public GameObject borders;
	public GameObject pins;
	public GameObject cap;
	public GameObject fan;

	// Use this for initialization
	void Start () {
		// With the variable at 2 the pieces snap into place with no slide animation.
		if (engine.Instance.globalQuestVariables[engine.S1E1_LAB_PINS] == 2)
			setPositions ();
	}

	// Update is called once per frame
	void Update () {
		// The held piece follows the mouse in world space.
		if (onMouse != null) {
			Vector2 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			onMouse.transform.position = new Vector2 (pos.x, pos.y);
		}
		if (victory)
			fan.transform.Rotate (0f, 0f, 50f);
	}

	public void checkButton (GameObject element) {
		if (victory)
			return;
		if (engine.Instance.globalQuestVariables[engine.S1E1_LAB_PINS] == 0)
			return;
		if (engine.Instance.globalQuestVariables[engine.S1E1_LAB_PINS] == 1) {
			engine.Instance.checkAction ("TALK", "S1E1_lab_pins_nofan");
			return;
		}
		if (!canTake)
			return;

		// Clicking the stock area drops the held piece where it is and restores its draw order.
		if (element.name == "stock" && onMouse != null) {
			onMouse.GetComponent<SpriteRenderer>().sortingOrder = 4;
			onMouse = null;
			canTake = false;
			Invoke ("nowCanTake", 0.1f);
		}

		if (element.name == "element" && !canPlay) {
			moveToPositions ();
			return;
		}

		if (!inOkPositions)
			return;

		if (element.name == "element") {
			if (onMouse == null) {
				onMouse = element;
				onMouse.GetComponent<SpriteRenderer>().sortingOrder = 5;
				canTake = false;
				Invoke ("nowCanTake", 0.1f);
			}
		}

		// Tries the held piece at the pin's position and rolls back if checkIntersection reports a
		// clash.
		if (element.name == "pin" && onMouse != null) {
			Vector3 lastPos = onMouse.transform.position;
			onMouse.transform.position = element.transform.position;
			if (checkIntersection (onMouse)) {
				onMouse.transform.position = lastPos;
				return;
			}
			canTake = false;
			onMouse.transform.position = element.transform.position;
			onMouse.GetComponent<SpriteRenderer>().sortingOrder = 4;
			onMouse = null;

			engine.Instance.playSoundByID ("set_element");
			checkVictory ();

			Invoke ("nowCanTake", 0.1f);
		}
	}

	void nowCanTake () {
		canTake = true;
	}

	void moveToPositions () {
		cap.GetComponent<SpriteRenderer>().sortingOrder = -1;
		for (int i = 0; i < elements.transform.childCount; i++)
			elements.transform.GetChild(i).GetComponent<Animator>().Play ("moveToPosition");

		canPlay = true;
		Invoke ("disableAnimation", 1.5f);
	}

	void setPositions () {
		cap.GetComponent<SpriteRenderer>().sortingOrder = -1;
		for (int i = 0; i < elements.transform.childCount; i++)
			elements.transform.GetChild(i).GetComponent<Animator>().Play ("setToPosition");

		canPlay = true;
		Invoke ("disableAnimation", 0.1f);
	}

	/// <summary>
	/// Turns off the piece animators so they no longer control the positions while pieces are
	/// dragged, then allows moves.
	/// </summary>
	void disableAnimation () {
		for (int i = 0; i < elements.transform.childCount; i++) 
			elements.transform.GetChild(i).GetComponent<Animator>().enabled = false;
		
		inOkPositions = true;
	}

	/// <summary>
	/// The puzzle is solved when every pin has a child of some piece within 0.2 units of it; the
	/// first uncovered pin ends the check.
	/// </summary>
	void checkVictory () {
		for (int i = 0; i < pins.transform.childCount; i++) {
			bool find = false;
			for (int j = 0; j < elements.transform.childCount; j++)
				for (int l = 0; l < elements.transform.GetChild(j).transform.childCount; l++)
					if (Vector2.Distance (pins.transform.GetChild(i).transform.position, elements.transform.GetChild(j).transform.GetChild(l).transform.position) < 0.2f)
						find = true;
			if (!find)
				return;
		}

		victory = true;
		engine.Instance.checkAction ("USE", "S1E1_lab_pins_victory");
	}

	/// <summary>
	/// A clash means the piece's collider bounds overlap any border box, or any of its children
	/// lies within 0.2 units of a child of another piece.
	/// </summary>
	bool checkIntersection (GameObject element) {
		for (int i = 0; i < borders.transform.childCount; i++)
			if (element.GetComponent<PolygonCollider2D>().bounds.Intersects(borders.transform.GetChild(i).GetComponent<BoxCollider2D>().bounds))
				return true;

		for (int i = 0; i < element.transform.childCount; i++)
			for (int j = 0; j < elements.transform.childCount; j++)
				for (int l = 0; l < elements.transform.GetChild(j).transform.childCount; l++)
					if (element != elements.transform.GetChild(j).gameObject)
						if (Vector2.Distance (element.transform.GetChild(i).transform.position, elements.transform.GetChild(j).transform.GetChild(l).transform.position) < 0.2f)
							return true;

		return false;
	}
}
