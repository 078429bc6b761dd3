/*
 * Runs a twelve-block letter puzzle. Clicking a block advances its letter and saves all twelve
 * letters into three quest variables. A check click then tests each group of four blocks against a
 * target letter set. Start restores the letters from those variables, so the blocks keep their
 * letters between visits. Clicks are ignored while a check's lamp animation plays and for good
 * once the puzzle is solved. On success the quest engine is called after a delay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class S1E2_minigame_console : MonoBehaviour
{
	/// <summary>
	/// A block's state is its index in this table. Clicking cycles only through indices 0 to 11, so
	/// M appears only if it was loaded.
	/// </summary>
	private string [] numbers = new string [] {"A","B","C","D","E","F","G","H","I","J","K","L","M"}; 

	private bool checking;
	private bool isVictory;
	public GameObject lampSet;

	void Start ()
	{
		loadPosition ();
	}

	void Update ()
	{

	}

	public void checkButton(GameObject button)
	{
		if (checking || isVictory) 
		{
			return;
		}
			
		string buttonType = button.GetComponent <buttonHandler> ().buttonType;

		if (buttonType == "block") 
		{
			engine.Instance.playSoundByID ("terminal_control");
			// Text not found in the table reads as index 0, so the next click shows B.
			int state = letterToNumber (button.transform.GetChild (0).gameObject.GetComponent <TextMesh> ().text);
			state++;
			// Wraps after L (11) back to A (0).
			if (state > 11) 
			{
				state = 0;
			}
			button.transform.GetChild (0).gameObject.GetComponent <TextMesh> ().text = numberToLetter (state);
			savePosition ();
		}

		if (buttonType == "check") 
		{
			engine.Instance.playSoundByID ("sound_button");
			// Stays true until endChecking runs 4.5 s later, so clicks in that window are ignored.
			checking = true;
			checkVictory ();
			Invoke ("endChecking", 4.5f);
		}

	}

	/// <summary>
	/// Each letter index gets 10 added so it always takes exactly two digits and a leading A cannot
	/// drop out of the int. For example, E,J,I,D become 14,19,18,13, which is stored as 14191813.
	/// Each variable holds blocks in ascending order.
	/// </summary>
	private void savePosition()
	{
		string saveString = string.Empty;

		for (int i = 1; i < 5; i++) 
		{
			string number = GameObject.Find ("block" + i).transform.GetChild (0).GetComponent <TextMesh> ().text;
			int value = letterToNumber (number) + 10;

			saveString += value.ToString ();
		}

 		engine.Instance.globalQuestVariables [engine.S1E2_CONSOLE_POSITION_1] = int.Parse(saveString);
		Debug.Log(int.Parse(saveString));

		saveString = string.Empty;
		for (int i = 5; i < 9; i++) 
		{
			string number = GameObject.Find ("block" + i).transform.GetChild (0).GetComponent <TextMesh> ().text;
			int value = letterToNumber (number) + 10;

			saveString += value.ToString ();
		}

		engine.Instance.globalQuestVariables [engine.S1E2_CONSOLE_POSITION_2] = int.Parse(saveString);
		Debug.Log(int.Parse(saveString));

		saveString = string.Empty;
		for (int i = 9; i < 13; i++) 
		{
			string number = GameObject.Find ("block" + i).transform.GetChild (0).GetComponent <TextMesh> ().text;
			int value = letterToNumber (number) + 10;

			saveString += value.ToString ();
		}

		engine.Instance.globalQuestVariables [engine.S1E2_CONSOLE_POSITION_3] = int.Parse(saveString);
		Debug.Log(int.Parse(saveString));

	}

	/// <summary>
	/// A stored 0 means nothing was saved yet, and it becomes all A. Each eight-digit value is
	/// split into pairs at offsets 0, 2, 4 and 6, and 10 is subtracted from each. The block counter
	/// is not reset between groups, so the three loops fill blocks 1-4, 5-8 and 9-12.
	/// </summary>
	private void loadPosition()
	{
		string loadString = engine.Instance.globalQuestVariables [engine.S1E2_CONSOLE_POSITION_1].ToString();

		if (loadString == "0") 
		{
			loadString = "10101010";
		}

		int block = 0;

		for (int i = 0; i < 7; i = i + 2) 
		{
			string substr = loadString.Substring (i, 2);
			int pos = int.Parse (substr);
			pos = pos - 10;
			block++;
			GameObject.Find ("block" + block).transform.GetChild (0).GetComponent <TextMesh> ().text = numberToLetter (pos);
		}

		loadString = engine.Instance.globalQuestVariables [engine.S1E2_CONSOLE_POSITION_2].ToString();

		if (loadString == "0") 
		{
			loadString = "10101010";
		}

		for (int i = 0; i < 7; i = i + 2) 
		{
			string substr = loadString.Substring (i, 2);
			int pos = int.Parse (substr);
			pos = pos - 10;
			block++;
			GameObject.Find ("block" + block).transform.GetChild (0).GetComponent <TextMesh> ().text = numberToLetter (pos);
		}

		loadString = engine.Instance.globalQuestVariables [engine.S1E2_CONSOLE_POSITION_3].ToString();

		if (loadString == "0") 
		{
			loadString = "10101010";
		}
		

		for (int i = 0; i < 7; i = i + 2) 
		{
			string substr = loadString.Substring (i, 2);
			int pos = int.Parse (substr);
			pos = pos - 10;
			block++;
			GameObject.Find ("block" + block).transform.GetChild (0).GetComponent <TextMesh> ().text = numberToLetter (pos);
		}

	}

	private void endChecking()
	{
		checking = false;
	}

	private void checkVictory()
	{
		isVictory = true;
		string combination = "EJID";

		for (int i = 1; i < 5; i++) 
		{
			string number = GameObject.Find ("block" + i).transform.GetChild (0).GetComponent <TextMesh> ().text;
			if (combination.Contains (number)) 
			{
				combination = combination.Replace (number, string.Empty);
			}
		}

		if (combination != string.Empty)
		{
			isVictory = false;
		}

		combination = "AHKG";

		for (int i = 5; i < 9; i++) 
		{
			string number = GameObject.Find ("block" + i).transform.GetChild (0).GetComponent <TextMesh> ().text;
			if (combination.Contains (number)) 
			{
				combination = combination.Replace (number, string.Empty);
			}
		}

		if (combination != string.Empty)
		{
			isVictory = false;
		}

		combination = "LBCF";

		for (int i = 9; i < 13; i++) 
		{
			string number = GameObject.Find ("block" + i).transform.GetChild (0).GetComponent <TextMesh> ().text;
			if (combination.Contains (number)) 
			{
				combination = combination.Replace (number, string.Empty);
			}
		}

		if (combination != string.Empty)
		{
			isVictory = false;
		}
			
			
		if (isVictory) 
		{
			Debug.Log ("Victory!");
			lampSet.GetComponent<Animator> ().Play ("S1E2_minigame_console_correct");
			// Cancelling the timer leaves checking true, and isVictory already blocks clicks.
			// victoryNow runs 3 s later.
			CancelInvoke ("endChecking");
			Invoke ("victoryNow", 3f);
			// Disabling the close button's collider prevents leaving the interface before
			// victoryNow runs.
			if (GameObject.Find ("action_interface_close") != null)
			{
				GameObject.Find ("action_interface_close").GetComponent <BoxCollider2D>().enabled = false;
			}
		} 
		else 
		{
			Debug.Log ("Fail");
			lampSet.GetComponent<Animator> ().Play ("S1E2_minigame_console_wrong");
		}
	}

	private void victoryNow()
	{
		engine.Instance.checkAction ("USE", "S1E2_nav_server_console_victory");
	}

	private string numberToLetter(int number)
	{
		return numbers [number];
	}

	private int letterToNumber(string letter)
	{
		for (int i = 0; i < numbers.Length; i++) 
		{
			if (numbers [i] == letter) 
			{
				return i;
			}
		}

		// Unknown text falls back to A.
		return 0;
	}

}
