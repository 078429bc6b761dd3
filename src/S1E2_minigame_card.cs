/*
 * Runs a card-sorting puzzle: each holder under the scene object "objects" carries one card as its
 * first child, and the cards are shuffled at start. One click selects a card and a second click
 * swaps it with the selected one, after which checkVictory tests the layout. A 0.1 s cooldown and
 * the victory flag block clicks in between.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class S1E2_minigame_card : MonoBehaviour
{
	public GameObject elements;
	public GameObject select;

	private GameObject currentSelected;
	private bool selected;
	private bool swapped;

	private bool isVictory;

	void Start ()
	{
		randomizeElements ();
	}

	private void randomizeElements()
	{
		elements = GameObject.Find ("objects");

		for (int i = 0; i < elements.transform.childCount; i++) 
		{
			// Range(int,int) excludes its upper bound, so rnd lies in [i, childCount); swapping
			// holder i only with holders not yet fixed gives a Fisher–Yates shuffle. When rnd
			// equals i, a card is swapped with itself and nothing changes.
			int rnd = UnityEngine.Random.Range (i, elements.transform.childCount);
			swapElements (elements.transform.GetChild (i).gameObject.transform.GetChild (0).gameObject, elements.transform.GetChild (rnd).gameObject.transform.GetChild (0).gameObject);
		}
	}

	private void swapElements (GameObject first, GameObject second)
	{
		// Saves second's parent and position before they are overwritten, so the swap exchanges
		// both parent and world position; positions pass through Vector2, so z ends at 0.
		GameObject parentForFirst = second.transform.parent.gameObject;
		Vector2 savePosition = second.transform.position;

		second.transform.parent = first.transform.parent;
		first.transform.parent = parentForFirst.transform;

		second.transform.position = first.transform.position;
		first.transform.position = savePosition;
	}

	public void checkButton (GameObject button)
	{
		// swapped stays true for 0.1 s after each swap, so clicks are dropped until freeSwapped
		// runs.
		if (swapped || isVictory) 
		{
			return;
		}

		engine.Instance.playSoundByID ("terminal_control");

		if (!selected) 
		{
			currentSelected = button;
			selected = true;
			select.transform.position = button.transform.position;
		} 
		else 
		{
			selected = false;
			select.transform.position = new Vector2 (0, -50);
			// Clicking the same card twice swaps it with itself, which changes nothing but still
			// triggers a victory check.
			swapElements (button, currentSelected);
			swapped = true;
			checkVictory ();
			Invoke ("freeSwapped", 0.1f);
		}	

	}

	private void checkVictory()
	{
		isVictory = true;

		for (int i = 0; i < elements.transform.childCount; i++) 
		{
			// Every holder must carry the card whose name equals the holder's own name.
			if (elements.transform.GetChild (i).transform.name != elements.transform.GetChild (i).GetChild (0).name) 
			{
				isVictory = false;
			}
		}

		// Holders 0–3 must also share their card's first-child name, as must holders 4–7, so this
		// check needs at least eight holders.
		if ((elements.transform.GetChild (0).GetChild (0).GetChild (0).name != elements.transform.GetChild (1).GetChild (0).GetChild (0).name)
			||
			(elements.transform.GetChild (0).GetChild (0).GetChild (0).name != elements.transform.GetChild (2).GetChild (0).GetChild (0).name)
			||
			(elements.transform.GetChild (0).GetChild (0).GetChild (0).name != elements.transform.GetChild (3).GetChild (0).GetChild (0).name)) 
		{
			isVictory = false;
		}

		if ((elements.transform.GetChild (4).GetChild (0).GetChild (0).name != elements.transform.GetChild (5).GetChild (0).GetChild (0).name)
			||
			(elements.transform.GetChild (4).GetChild (0).GetChild (0).name != elements.transform.GetChild (6).GetChild (0).GetChild (0).name)
			||
			(elements.transform.GetChild (4).GetChild (0).GetChild (0).name != elements.transform.GetChild (7).GetChild (0).GetChild (0).name)) 
		{
			isVictory = false;
		}

		if (isVictory) 
		{
			Debug.Log ("Victory!");
			elements = GameObject.Find ("objects");

			for (int i = 0; i < elements.transform.childCount; i++) 
			{ 
				elements.transform.GetChild (i).gameObject.transform.GetChild (0).GetComponent < Animator >().Play ("blink_planet_target");
			}
				
			// Lets the blink animations play for 3 s before reporting; isVictory stays true, so no
			// further swaps happen.
			Invoke ("victoryNow", 3f);

			// Disables the close button's collider, if one exists, so it no longer takes clicks.
			if (GameObject.Find ("action_interface_close") != null) 
			{
				GameObject.Find ("action_interface_close").GetComponent <BoxCollider2D>().enabled = false;
			}
		}
	}

	private void victoryNow()
	{
		engine.Instance.checkAction ("USE", "S1E2_minigame_card_victory");
	}

	private void freeSwapped()
	{
		swapped = false;
		
	}
}
