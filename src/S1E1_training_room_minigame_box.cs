/*
 * Runs a wiring puzzle in which clicking a slot discards a bad element, picks up the slot's
 * element to follow the mouse, or drops the held element into an empty slot. After every pick-up
 * or drop, checkPower recomputes which slots carry power and checkLamps lights lamps from those
 * powered flags. checkLamps must run after checkPower because it reads the flags that checkPower
 * sets. Once every lamp is lit the puzzle reports victory and ignores further clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class S1E1_training_room_minigame_box : MonoBehaviour
{	
	/// <summary>
	/// The element currently following the cursor, or null when nothing is held; at most one
	/// element is held at a time.
	/// </summary>
	private GameObject onMouse;
	public GameObject slots;
	public GameObject[]lamps = new GameObject[4];
	/// <summary>
	/// Indexed in step with lamps: checkLamps reads bad_lamps[l] for every l below lamps.Length, so
	/// this array needs at least that many entries.
	/// </summary>
	public GameObject[] bad_lamps = new GameObject[4];
	private bool victory;

	void Start ()
	{
		// Evaluates the layout placed in the scene before any click, so a starting layout that
		// already lights every lamp wins at once.
		checkPower();
		checkLamps();
		engine.Instance.checkAction("TALK", "S1E1_training_room_minigame_box_start");
	}
	
	void Update ()
	{
		if (onMouse != null) 
		{	
			var mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			onMouse.transform.position = new Vector2 (mousePos.x, mousePos.y);
		}
	}

	public void checkButton(GameObject slot)
	{
		if (victory) 
		{
			return;
		}

		// A click acts only on an occupied slot with an empty hand, or on an empty slot while
		// holding; any other combination does nothing.
		if (slot.GetComponent <S1E1_training_room_minigame_box_slot> ().element != null && onMouse == null) 
		{
			// A bad element is never picked up: it plays its away animation on its first child and
			// the slot is simply emptied.
			if (slot.GetComponent<S1E1_training_room_minigame_box_slot> ().element.name == "bad_element") 
			{
				engine.Instance.playSoundByID ("element_get");
				slot.GetComponent <S1E1_training_room_minigame_box_slot> ().element.transform.GetChild (0).GetComponent <Animator>().Play ("S1E1_minigame_training_room_box_bad_element_away");
				slot.GetComponent <S1E1_training_room_minigame_box_slot> ().element = null;
			} 
			else 
			{
				onMouse = slot.GetComponent <S1E1_training_room_minigame_box_slot> ().element;
				slot.GetComponent <S1E1_training_room_minigame_box_slot> ().element = null;
				engine.Instance.playSoundByID ("element_get");
				checkPower ();
				checkLamps ();
			}
		} 
		else if (onMouse != null && slot.GetComponent <S1E1_training_room_minigame_box_slot> ().element == null) 
		{

			onMouse.transform.position = slot.transform.position;
			onMouse.transform.rotation = slot.transform.rotation;
			slot.GetComponent <S1E1_training_room_minigame_box_slot> ().element = onMouse;
			onMouse = null;
			engine.Instance.playSoundByID ("element_set");
			checkPower();
			checkLamps();
		}
	}
		
	private void checkPower ()
	{
		// The first pass clears every flag, then powers only the six named source slots, and only
		// while they hold an element.
		for (int i = 0; i < slots.transform.childCount; i++) 
		{ 
			slots.transform.GetChild (i).GetComponent <S1E1_training_room_minigame_box_slot> ().powered = false;
			
			if (slots.transform.GetChild (i).name == "slot1" ||
				slots.transform.GetChild (i).name == "slot21" ||
				slots.transform.GetChild (i).name == "slotHor1" ||
				slots.transform.GetChild (i).name == "slot31" ||
				slots.transform.GetChild (i).name == "slot41" ||
				slots.transform.GetChild (i).name == "slotHor21")
			{
				if (slots.transform.GetChild (i).GetComponent <S1E1_training_room_minigame_box_slot> ().element != null) 
				{
					slots.transform.GetChild (i).GetComponent <S1E1_training_room_minigame_box_slot> ().powered = true;
				}
			}
		}

		// Repeats the spread once per slot so power travels along a chain of any length, whatever
		// the child order. For example, with source→A→B and B listed before A, the first outer
		// pass powers A and the second powers B. Power flows only along a powered slot's
		// connections, and only into slots that hold a non-bad element.
		for (int j = 0; j < slots.transform.childCount; j++)
		{
			for (int i = 0; i < slots.transform.childCount; i++)
			{
				if (slots.transform.GetChild (i).GetComponent <S1E1_training_room_minigame_box_slot> ().powered) 
				{
					var connections = slots.transform.GetChild (i).GetComponent <S1E1_training_room_minigame_box_slot> ().connections;

					for (int c = 0; c < connections.Length; c++) 
					{
						if (connections [c].GetComponent <S1E1_training_room_minigame_box_slot> ().element != null &&
							connections [c].GetComponent <S1E1_training_room_minigame_box_slot> ().element.name != "bad_element") 
						{
							connections [c].GetComponent <S1E1_training_room_minigame_box_slot> ().powered = true;
						}
					}
				}
			}
		}
	}

	private void checkLamps ()
	{
		
		// Starts from all lamps dark so that a lamp which lost power turns off again.
		for (int l = 0; l < lamps.Length; l++) 
		{
			lamps [l].SetActive (false);
			bad_lamps [l].SetActive (true);
		}

		for (int i = 0; i < slots.transform.childCount; i++) 
		{
			
			if (slots.transform.GetChild (i).GetComponent<S1E1_training_room_minigame_box_slot> ().powered) 
			{
				// A powered slotHor6 lights both lamp 1 and lamp 2, and slotHor26 lights lamps 3
				// and 4, while each numbered slot lights one lamp.
				if (slots.transform.GetChild (i).name == "slot3" || slots.transform.GetChild (i).name == "slotHor6") 
				{
					Debug.Log ("enable Lamp 1");
					bad_lamps [0].SetActive (false);
					lamps [0].SetActive (true);
				}

				if (slots.transform.GetChild (i).name == "slot23" || slots.transform.GetChild (i).name == "slotHor6") 
				{
					Debug.Log ("enable Lamp 2");
					bad_lamps [1].SetActive (false);
					lamps [1].SetActive (true);
				}
				if (slots.transform.GetChild (i).name == "slot33" || slots.transform.GetChild (i).name == "slotHor26") 
				{
					Debug.Log ("enable Lamp 3");
					bad_lamps [2].SetActive (false);
					lamps [2].SetActive (true);
				}

				if (slots.transform.GetChild (i).name == "slot43" || slots.transform.GetChild (i).name == "slotHor26") 
				{
					Debug.Log ("enable Lamp 4");
					bad_lamps [3].SetActive (false);
					lamps [3].SetActive (true);
				}
			}
		}
			
		bool fullPower = true;

		for (int i = 0; i < lamps.Length; i++) 
		{
			if (!lamps [i].activeSelf) 
			{
				fullPower = false;
			}
		}

		if (fullPower) 
		{
			engine.Instance.checkAction ("USE", "S1E1_training_room_box_victory");
			// Once this is set, checkButton returns early and the board is frozen.
			victory = true;
		}
	}
}
