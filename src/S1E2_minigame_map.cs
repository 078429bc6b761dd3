/*
 * Runs a route puzzle in which the ship is dragged, or moved by clicking, onto grid cells, and
 * each move must land on cell_1, cell_2 and so on in order. Reaching cell_6 as the sixth move
 * wins, while a wrong cell locks input and resets the board after 1 s. The compass only rotates.
 */
using UnityEngine;
using UnityEngine.UI;

public class S1E2_minigame_map : MonoBehaviour
{
	public GameObject compass;
	public GameObject compassShadow;
	public GameObject ship;
	public GameObject startCell;

	private bool shipOnMouse;
	private bool waitForPosition;
	private int step;
	private bool isVictory;
	private bool firstClick;

	void Start ()
	{
		engine.Instance.checkAction ("USE", "S1E2_minigame_map_start");
		// The start cell is made unclickable at start and again after each reset.
		startCell.GetComponent <BoxCollider2D>().enabled = false;
	}
	
	void Update ()
	{
		if (shipOnMouse) 
		{	
			var mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			ship.transform.position = new Vector2 (mousePos.x, mousePos.y);
		}
	}

	public void checkButton(GameObject button)
	{
		string buttonType = button.GetComponent <buttonHandler> ().buttonType;

		// The first cell click after start or reset is swallowed, even before the lock checks run.
		if (!firstClick && buttonType == "cell") 
		{
			firstClick = true;
			return;
		}

		if (waitForPosition || isVictory) 
		{
			return;
		}

		if (buttonType == "compass") 
		{
			// Each click turns the compass and its shadow 45° clockwise.
			compass.transform.Rotate (0, 0, -45);
			compassShadow.transform.Rotate (0, 0, -45);
		}

		if (buttonType == "ship" && !shipOnMouse) 
		{
			// The ship's collider stays off while it follows the mouse, so the ship itself takes
			// no clicks.
			ship.GetComponent<BoxCollider2D> ().enabled = false;
			shipOnMouse = true;
			enableAllCells ();
		} 
		else 
		{
			if (buttonType == "cell") 
			{
				if (shipOnMouse) 
				{
					shipOnMouse = false;
					ship.GetComponent<BoxCollider2D> ().enabled = true;
					// The ship sits at a fixed offset of (0.137, 0.206) from the cell, the same
					// offset resetGame uses.
					ship.transform.position = new Vector2 (button.transform.position.x + 0.137f, button.transform.position.y + 0.206f);
					waitForPosition = true;
					// The 0.5 s lock is scheduled before checkMove so that a wrong move can cancel
					// it and keep input locked until resetGame.
					Invoke ("resetWaitForPosition", 0.5f);
					checkMove (button);
					// The cell just used becomes unclickable, and enableAllCells reopens it on the
					// next move.
					button.GetComponent<BoxCollider2D> ().enabled = false;

				} 
				else if (!shipOnMouse) 
				{
					ship.transform.position = new Vector2 (button.transform.position.x + 0.137f, button.transform.position.y + 0.206f);
					waitForPosition = true;
					Invoke ("resetWaitForPosition", 0.5f);
					enableAllCells();
					button.GetComponent<BoxCollider2D> ().enabled = false;
					checkMove (button);
				}
			}
		}
	}

	private void checkMove(GameObject currentCell)
	{
		engine.Instance.playSoundByID ("sound_ship_move");
		step++;

		// step counts moves, so the n-th move must hit "cell_n"; for example, a second move onto
		// cell_3 fails because "cell_3" ≠ "cell_2".
		if (currentCell.name == "cell_" + step) 
		{ 
			if (step == 6 && !isVictory)
			{
				isVictory = true;
				engine.Instance.checkAction ("USE", "S1E2_minigame_map_victory");
					// Disables the close button's collider, if one exists, once the puzzle is won.
					if (GameObject.Find ("action_interface_close") != null) 
					{
						GameObject.Find ("action_interface_close").GetComponent <BoxCollider2D>().enabled = false;
					}
			}
		} 
		else 
		{
			Debug.Log ("not ok");
			waitForPosition = true;
			CancelInvoke ("resetWaitForPosition");
			Invoke ("resetGame", 1f);

		}

	}

	private void enableAllCells()
	{
		GameObject grid = GameObject.Find ("grid");

		for (int i = 0; i < grid.transform.childCount; i++) 
		{
			grid.transform.GetChild (i).GetComponent <BoxCollider2D> ().enabled = true;
		}

	}

	private void resetWaitForPosition()
	{
		waitForPosition = false;
	}

	private void resetGame()
	{
		resetWaitForPosition ();
		step = 0;
		// Returns the ship to the start cell, and clearing firstClick makes the next cell click
		// ignored again.
		ship.transform.position = new Vector2 (startCell.transform.position.x + 0.137f, startCell.transform.position.y + 0.206f);
		startCell.GetComponent <BoxCollider2D>().enabled = false;
		firstClick = false;
		engine.Instance.checkAction ("USE", "S1E2_minigame_map_wrong");
	}
}
