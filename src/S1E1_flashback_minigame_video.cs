/*
 * Runs a turn-based chase on a grid of buttons. A click moves Oddy one cell toward the clicked
 * button, and when Oddy arrives the robot takes up to two cells toward him. Update tweens
 * whichever piece is moving toward the shared movementPoint, and only its arrival starts the next
 * step, so Oddy and the robot never move at once. Grid positions live in the integer coordinate
 * fields, separate from the transforms, and are compared to detect a capture or Oddy reaching the
 * exit cell. After moves, sprites are re-sorted by height so that lower ones draw in front.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class S1E1_flashback_minigame_video : MonoBehaviour
{
	public GameObject oddy;
	public GameObject robot;
	public GameObject buttons;
	public GameObject minigameObjects;
	public GameObject victoryPoint;
	public GameObject defeatText;
	public GameObject victoryText;

	/// <summary>
	/// These are grid coordinates, not world positions. They change when a move starts, so during a
	/// tween they already name the destination cell.
	/// </summary>
	public int oddyCoorX;
	public int oddyCoorY;
	public int robotCoorX;
	public int robotCoorY;
	
	/// <summary>
	/// Oddy's tween and the robot's tween both use this target. That works because the robot's move
	/// starts only after Oddy's has finished.
	/// </summary>
	Vector3 movementPoint;
	bool moving;
	bool robotMoving;
	/// <summary>
	/// This is set after the robot's first step of a turn, so the next arrival ends the turn
	/// instead of starting another step.
	/// </summary>
	bool secondMove;
	
	public float realSpeed;

	bool defeat;
	bool victory;
	
	void Start()
	{
		recalculateDepth();
		defeat = false;
		// The hint is hidden after three seconds, or sooner by the first click in checkButton.
		Invoke("hideInfoText", 3);
		engine.Instance.playSoundByID("videogame_start");
	}

	void hideInfoText()
	{
		if(GameObject.Find("infoText") != null)
			GameObject.Find("infoText").SetActive(false);
	}
	
	void Update()
	{
		if(moving == true)
		{
			float movementQuotient = realSpeed * Time.deltaTime;
			oddy.transform.position = Vector2.MoveTowards(oddy.transform.position, movementPoint, movementQuotient);
			
			// On arrival the position is snapped exactly to the target, so the next move starts
			// from the cell position itself.
			if(Vector2.Distance(oddy.transform.position, movementPoint) < 0.02f)
			{
				oddy.transform.position = movementPoint;
				recalculateDepth();
				moving = false;
				// checkDefeat runs before the exit test, and the robot then gets its turn unless
				// Oddy has won.
				checkDefeat();
				
				//END
				if(oddyCoorX == 6 && (oddyCoorY == 1) && victory == false)
				{
					// Win!
					victory = true;
					// Reaching cell (6,1) reuses the tween to walk Oddy to victoryPoint. When that
					// second tween arrives, this branch is skipped because victory is already set,
					// so the code plays the idle animation and gives the robot no turn.
					movementPoint = victoryPoint.transform.position;
					oddy.GetComponent<Animator>().Play("S1E1_flashback_minigame_video_oddy_walk_right");
					moving = true;
					
					victoryText.GetComponent<Animator>().Play("S1E1_flashback_minigame_text_appear");
					victoryText.transform.GetChild(0).GetComponent<Animator>().Play("S1E1_flashback_minigame_text_appear");
					engine.Instance.playSoundByID("videogame_win");
					
					// The quest outcome is applied three seconds later in setVictory.
					Invoke("setVictory", 3);
					
					// Turning off the close button's collider stops it from receiving clicks after
					// the win.
					if(GameObject.Find("action_interface_close") != null)
						GameObject.Find("action_interface_close").GetComponent<BoxCollider2D>().enabled = false;
					
					return;
				}
				else
				oddy.GetComponent<Animator>().Play("normal");
	
				if(victory == false) robotMove();
			}
		}
		
		// Each robot step ends with a capture check. The first arrival in a turn chains a second
		// step through robotMove, and the second arrival ends the turn.
		if(robotMoving == true)
		{
			float movementQuotient = realSpeed * Time.deltaTime;
			robot.transform.position = Vector2.MoveTowards(robot.transform.position, movementPoint, movementQuotient);
			
			if(Vector2.Distance(robot.transform.position, movementPoint) < 0.02f)
			{
				robot.transform.position = movementPoint;
				recalculateDepth();
				checkDefeat();
				if(secondMove == true)
				{
					robotMoving = false;		
					secondMove = false;
					robot.GetComponent<Animator>().Play("normal");
				}
				else
				{
					secondMove = true;
					robotMove();
				}
			}
		}
	}
	
	void setVictory()
	{
		// The value 2 is tested before 1, so a value of 1 advances only to 2 in one call; in the
		// other order it would go from 1 straight to 3. Any other value leaves the quest state
		// unchanged and loads nothing.
		if(engine.Instance.globalQuestVariables[engine.S1E1_GAMEBOY_FOUND] == 2)
		{
			engine.Instance.globalQuestVariables[engine.S1E1_GAMEBOY_FOUND] = 3;
			engine.Instance.checkAction("USE", "S1E1_flashback_house_gameboy_win");
		}
		if(engine.Instance.globalQuestVariables[engine.S1E1_GAMEBOY_FOUND] == 1)
		{
			engine.Instance.globalQuestVariables[engine.S1E1_GAMEBOY_FOUND] = 2;	
			SceneManager.LoadScene("S1E2_flashback_minigame_video_02");
		}
	}
	
	/// <summary>
	/// A capture means equal grid coordinates, so it is caught on arrival whichever piece moved.
	/// </summary>
	void checkDefeat()
	{
		// Loose!
		if(robotCoorX == oddyCoorX && robotCoorY == oddyCoorY)
		{
			defeat = true;
			oddy.GetComponent<Animator>().Play("S1E1_flashback_minigame_video_oddy_defeated");
			defeatText.GetComponent<Animator>().Play("S1E1_flashback_minigame_text_appear");
			defeatText.transform.GetChild(0).GetComponent<Animator>().Play("S1E1_flashback_minigame_text_appear");
			engine.Instance.playSoundByID("videogame_defeat");
			Invoke("restartScene", 2f);
		}
	}
	
	void restartScene()
	{
		// Reloading the active scene by name rebuilds its objects, which restarts the game from
		// its initial state.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
	
	void recalculateDepth()
	{
		// Sorts every Transform under minigameObjects, the root included, by ascending y with a
		// selection-style swap, then gives the lowest the highest sortingOrder. Example: y values
		// 1, -2, 0 sort to -2, 0, 1 and get orders 3, 2, 1.
		Transform[] children;
		children = minigameObjects.GetComponentsInChildren<Transform>();

		for(int i = 0; i < children.Length; i++)
		{
			for(int j = i; j < children.Length; j++)
			{
				if(children[j].transform.position.y < children[i].transform.position.y)
				{
					GameObject temp = children[i].gameObject;
					children[i] = children[j];
					children[j] = temp.transform;
				}
			}
			
			if(children[i].GetComponent<SpriteRenderer>() != null) // kako se sortira overlaying objecta
			children[i].GetComponent<SpriteRenderer>().sortingOrder = children.Length - i;
		}
	}
	
	public void checkButton(GameObject button)
	{
		// Clicks are ignored while any piece is moving or once the game has ended.
		if(moving == true) return;
		if(robotMoving == true) return;
		if(defeat == true) return;
		if(victory == true) return;

		if(GameObject.Find("infoText") != null)
			GameObject.Find("infoText").SetActive(false);
		
		int tempCoorX;
		int tempCoorY;
		
		tempCoorX = button.GetComponent<S1E1_flashback_minigame_video_button>().coorX;
		tempCoorY = button.GetComponent<S1E1_flashback_minigame_video_button>().coorY;
		
		// Triggered button is on the position Oddy is already on
		if(tempCoorX - oddyCoorX == 0 && tempCoorY - oddyCoorY == 0)
		{
			robotMove();
			return;
		}
		
		
		bool vertical = false;
		
		// When the X distance is at least the Y distance, the X step is kept and the Y step is
		// dropped below, so X wins ties. Example: Oddy at (2,3) and a click on (5,4) clamp to
		// (3,4), then Y resets to 3, giving a step to (3,3).
		if(Mathf.Abs(tempCoorX - oddyCoorX) >= Mathf.Abs(tempCoorY - oddyCoorY))
			vertical = true;
			
		if(tempCoorX > oddyCoorX)
			tempCoorX = oddyCoorX + 1;
			
		if(tempCoorX < oddyCoorX)
			tempCoorX = oddyCoorX - 1;
			
		if(tempCoorY > oddyCoorY)
			tempCoorY = oddyCoorY + 1;
			
		if(tempCoorY < oddyCoorY)
			tempCoorY = oddyCoorY - 1;
		
		if(tempCoorX - oddyCoorX != 0 && tempCoorY - oddyCoorY != 0)
		{			
			if(vertical == true)
				tempCoorY = oddyCoorY;
				
			if(vertical == false)
				tempCoorX = oddyCoorX;
		}
		
		// Direction codes are 1 for +X, 3 for -X, 2 for +Y and 4 for -Y. After the clamp only one
		// axis differs, so only one of these assignments applies.
		int direction = 0;
		
		if(tempCoorX > oddyCoorX)
			direction = 1;

		if(tempCoorX < oddyCoorX)
			direction = 3;
			
		if(tempCoorY > oddyCoorY)
			direction = 2;
			
		if(tempCoorY < oddyCoorY)
			direction = 4;
		
		// Walls are flags on the destination button naming the side it cannot be entered from: a
		// +X step is refused by its left flag, -X by right, +Y by up and -Y by down. A refused
		// step returns early, so the robot gets no turn.
		button = getButtonByCoor(tempCoorX, tempCoorY);
		
		if(direction == 1 && button.GetComponent<S1E1_flashback_minigame_video_button>().left == true)
		return;
		if(direction == 2 && button.GetComponent<S1E1_flashback_minigame_video_button>().up == true)
		return;
		if(direction == 3 && button.GetComponent<S1E1_flashback_minigame_video_button>().right == true)
		return;
		if(direction == 4 && button.GetComponent<S1E1_flashback_minigame_video_button>().down == true)
		return;
		
		// Pieces stand a fifth of their sprite height above the button's position.
		movementPoint = new Vector3(button.transform.position.x, button.transform.position.y + ((oddy.GetComponent<SpriteRenderer>().bounds.size.y)/5), button.transform.position.z);
		
		moving = true;
		
		// The coordinates change before the tween begins, so capture checks and the robot's
		// pathing already see the destination.
		oddyCoorX = tempCoorX;
		oddyCoorY = tempCoorY;
		
		if(direction == 4) oddy.GetComponent<Animator>().Play("S1E1_flashback_minigame_video_oddy_walk_backward");
		if(direction == 2) oddy.GetComponent<Animator>().Play("S1E1_flashback_minigame_video_oddy_walk_forward");
		if(direction == 1 || direction == 3)
		{
			oddy.GetComponent<Animator>().Play("S1E1_flashback_minigame_video_oddy_walk_right");
			recalculateDepth();
		}
			// Sprites face right by default, and only -X steps flip them.
			oddy.transform.GetComponent<SpriteRenderer>().flipX = false;
			
		if(direction == 3)
			oddy.transform.GetComponent<SpriteRenderer>().flipX = true;
	}
	
	/// <summary>
	/// The robot steps one cell toward Oddy, trying X first. If it is already aligned on X or that
	/// step is walled, it tries Y, using the same destination-side wall flags as Oddy. If neither
	/// step works, the turn ends at once and secondMove is cleared.
	/// </summary>
	void robotMove()
	{		
		int direction = 0;
		
		if(robotCoorX > oddyCoorX)
			direction = 3;
		if(robotCoorX < oddyCoorX)
			direction = 1;

		bool halt = false;
			
		if(direction != 0) // Da proveri da li ima prepreka
		{
			GameObject tempButton;
			if(direction == 1)
			{
				tempButton = getButtonByCoor(robotCoorX+1, robotCoorY);
				if(tempButton.GetComponent<S1E1_flashback_minigame_video_button>().left == true)
					halt = true;
			}
			if(direction == 3)
			{
				tempButton = getButtonByCoor(robotCoorX-1, robotCoorY);
				if(tempButton.GetComponent<S1E1_flashback_minigame_video_button>().right == true)
					halt = true;
			}
		}
			
		if(direction == 0 || halt == true)
		{
			direction = 0;
			if(robotCoorY < oddyCoorY)
				direction = 2;
			if(robotCoorY > oddyCoorY)
				direction = 4;
				
			halt = false;
			
			if(direction != 0) // Da proveri da li ima prepreka
			{
				GameObject tempButton;
				if(direction == 2)
				{
					tempButton = getButtonByCoor(robotCoorX, robotCoorY+1);
					if(tempButton.GetComponent<S1E1_flashback_minigame_video_button>().up == true)
						halt = true;
				}
				if(direction == 4)
				{
					tempButton = getButtonByCoor(robotCoorX, robotCoorY-1);
					if(tempButton.GetComponent<S1E1_flashback_minigame_video_button>().down == true)
						halt = true;
				}
			}
		}
			
		if(direction == 0 || halt == true)
		{
			secondMove = false;
			robotMoving = false;
			robot.GetComponent<Animator>().Play("normal");
			return;
		}
		
		robotMoving = true;
		
		if(direction == 1)
			robotCoorX++;
			
		if(direction == 3)
			robotCoorX--;
			
		if(direction == 2)
			robotCoorY++;
			
		if(direction == 4)
			robotCoorY--;
		
		engine.Instance.playSoundByID("videogame_robot");
		
		GameObject tempButton2 = getButtonByCoor(robotCoorX, robotCoorY);

		movementPoint = new Vector3(tempButton2.transform.position.x, tempButton2.transform.position.y + ((robot.GetComponent<SpriteRenderer>().bounds.size.y)/5), tempButton2.transform.position.z);
		
		
		if(direction == 4) robot.GetComponent<Animator>().Play("S1E1_flashback_minigame_video_robot_walk_backward");
		if(direction == 2) robot.GetComponent<Animator>().Play("S1E1_flashback_minigame_video_robot_forward");
		if(direction == 1 || direction == 3)
		{
			robot.GetComponent<Animator>().Play("S1E1_flashback_minigame_video_robot_walk_right");
			recalculateDepth();
		}
			
		robot.transform.GetComponent<SpriteRenderer>().flipX = false;
			
		if(direction == 3)
			robot.transform.GetComponent<SpriteRenderer>().flipX = true;
	}
	
	/// <summary>
	/// Returns the last child of buttons whose button component matches both coordinates. If none
	/// matches, the oddy object is returned.
	/// </summary>
	GameObject getButtonByCoor(int x, int y)
	{
		GameObject temp = oddy;
		for(int i = 0; i < buttons.transform.childCount; i++)
		{
			if(buttons.transform.GetChild(i).GetComponent<S1E1_flashback_minigame_video_button>() != null)
			if(buttons.transform.GetChild(i).GetComponent<S1E1_flashback_minigame_video_button>().coorX == x && buttons.transform.GetChild(i).GetComponent<S1E1_flashback_minigame_video_button>().coorY == y)
			temp = buttons.transform.GetChild(i).gameObject;
		}
		
		return temp;
	}
}
