/*
 * Drives an in-game wall terminal whose menus are child screens swapped by GameObject name, with
 * every on-screen button funnelled through checkButton as a string. That string picks a screen to
 * show, a shared quest variable in engine.Instance.globalQuestVariables to change, or a timed
 * sequence started with Invoke (hack progress bar, code-entry reset, infobase tag reveal). The
 * terminal reads and writes those quest variables, so the camera views, hack button, mess-room
 * lights and intercom volume follow the story state. When normalTerminal is false, the main screen
 * prints only an error message.
 */
using UnityEngine;

public class S1E1_lab_hanged_terminal : MonoBehaviour {

	/// <summary>
	/// Slot indices into cameraItems; changeCameraScreen uses them to show props on the camera view
	/// they belong to.
	/// </summary>
	const int ROOMBA = 0;
	const int ROOMBA_DOOR = 1;
	const int ROOMBA_DOOR_HOLE = 2;
	const int BARTON = 3;
	const int ARBALET = 4;
	const int MONITOR = 5;
	const int CURTAIN = 6;
	const int NIPPERS = 7;
	const int TERMINAL = 8;
	const int TERMINAL_CABLE = 9;
	const int ODDY_MESS_ROOM = 10;
	const int ODDY_REPAIR = 11;

	public GameObject objectivesScreen;
	public GameObject initialScreen;
	public GameObject testIntercomScreen;
	public GameObject textPrintString;
	public GameObject volumes;
	public GameObject hackServiceButton;
	public GameObject hackServiceText;
	public GameObject hackServiceLoadingBar;
	public GameObject infobasePrintString;
	public GameObject infobaseTagName;
	public GameObject serviceCameraButton;
	public GameObject codeTextObject;
	public GameObject standartHeader;
	public GameObject standartHeader_fl;
	public GameObject standartHeader_sl;
	public GameObject objective;

	/// <summary>
	/// Searched by GameObject name in enableScreen, so each child screen's name must match the
	/// string passed there; null slots are skipped.
	/// </summary>
	public GameObject[] screens = new GameObject[30];
	public GameObject[] messButtons = new GameObject[8];
	public GameObject[] cameraItems = new GameObject[15];
	public GameObject[] tagButtons = new GameObject[4];

	/// <summary>
	/// Indexed by task position rather than by count of shown tasks, so it must be at least as long
	/// as game_interface.Instance.tasks.
	/// </summary>
	GameObject[] objectives = new GameObject[10];
	/// <summary>
	/// Five-character code entry buffer; each "_" is a digit still to be typed.
	/// </summary>
	public string initCodeString = "_____";

	/// <summary>
	/// Current frame of the hack progress bar, counted 0 to 10.
	/// </summary>
	int loadingBar;
	/// <summary>
	/// Current camera view, kept within 1 to 3 by changeCameraScreen.
	/// </summary>
	int cameraNum;
	/// <summary>
	/// Index of the next tag button that tagAppear will reveal.
	/// </summary>
	int tagNum;

	/// <summary>
	/// Set once the correct camera code has been entered; further digits are then ignored.
	/// </summary>
	bool codeFound;

	public bool normalTerminal;
	/// <summary>
	/// Input lock used on Android only: set after a light toggle or camera change and cleared 0.5 s
	/// later, so a second touch arriving in that window is dropped.
	/// </summary>
	bool androidMessRoom;

	// Use this for initialization
	void Start () {
		// Second header line follows TERMINAL_LOCATION: 1 gives the mess room text, 2 or 3 give
		// the cabin text, and any other value keeps the lab text.
		string local = "S1E1_terminal_sl_lab";
		if (engine.Instance.globalQuestVariables[engine.TERMINAL_LOCATION] == 1)
			local = "S1E1_terminal_sl_mess_room";
		if (engine.Instance.globalQuestVariables[engine.TERMINAL_LOCATION] == 2 || engine.Instance.globalQuestVariables[engine.TERMINAL_LOCATION] == 3)
			local = "S1E1_terminal_sl_cabin";

		if (normalTerminal) {
			standartHeader_fl.GetComponent<TextMesh>().text = textBase.Instance.getTextByID ("S1E1_terminal_fl_lab", 50);
			standartHeader_sl.GetComponent<TextMesh>().text = textBase.Instance.getTextByID (local, 50);
		}

		createObjectives ();
		enableMainScreen ();
	}

	void printErrorMessage () {
		textPrintString.GetComponent<terminal_cursor>().setNewText (textBase.Instance.getTextByID ("S1E1_lab_terminal_error_text", 30));
	}

	/// <summary>
	/// Lists each non-empty task as a text line under the objectives screen. The y position uses
	/// the count j of tasks shown so far, so gaps leave no holes: with tasks ["", "a", "b"], "a"
	/// goes to y 0.8 and "b" to y 0.6.
	/// </summary>
	void createObjectives () {
		int j = 0;

		for (int i = 0; i < game_interface.Instance.tasks.Length; i++) {
			if (game_interface.Instance.tasks[i] != string.Empty && game_interface.Instance.tasks[i] != null) {
				j++;
				objectives[i] = (GameObject) Instantiate (objective, new Vector2 (objective.transform.position.x, 1 - j * 0.2f), objective.transform.rotation);
				objectives[i].GetComponent<TextMesh>().text = "- " +textBase.Instance.getTextByID ("S1E1_tasks_"+game_interface.Instance.tasks[i], 60);
				objectives[i].transform.parent = objectivesScreen.transform;
			}
		}
	}

	/// <summary>
	/// Central dispatcher for every terminal button. Several checks can match one string, so all of
	/// them are tested in order rather than stopping at the first match, except the camera-settings
	/// branch, which returns early.
	/// </summary>
	public void checkButton (string buttonType) {
		engine.Instance.playSoundByID ("terminal_control");

		if (buttonType == "S1E1_terminal_menu_tasks")
			enableTasks ();
		if (buttonType == "S1E1_terminal_menu_intercom")
			enableIntercom ();
		if (buttonType == "S1E1_terminal_menu_main")
			enableMainScreen ();
		if (buttonType == "intercom_volume_minus")
			refreshVolume (-1);
		if (buttonType == "intercom_volume_plus")
			refreshVolume (1);

		// Opening the service menu hides the camera button.
		if (buttonType == "S1E1_terminal_menu_service") {
			enableScreen ("serviceScreen");
			serviceCameraButton.SetActive (false);
		}

		if (buttonType == "S1E1_minigame_service_settings")
			enableScreen ("settingsScreen");
		if (buttonType == "S1E1_minigame_service_settings_mess_room")
			{ enableScreen ("messRoomScreen"); messRoomButtonsCheck (); }
		if (buttonType == "S1E1_minigame_service_settings_cabin")
			enableScreen ("serviceCabinScreen");
		if (buttonType == "S1E1_minigame_service_settings_lab")
			enableScreen ("serviceLabScreen");
		if (buttonType == "S1E1_minigame_service_settings_shower")
			enableScreen ("serviceShowerScreen");
		if (buttonType == "S1E1_minigame_service_settings_training")
			enableScreen ("serviceTrainingScreen");
		if (buttonType == "S1E1_minigame_service_settings_corr")
			enableScreen ("serviceCorridorScreen");

		// Light buttons carry the room number and on/off state in their names, so they are matched
		// by prefix.
		if (buttonType.Contains ("S1E1_minigame_mess_room_light"))
			messRoomButtonsCheckButton (buttonType);

		if (buttonType == "S1E1_lab_hanged_terminal_intercom_test") {
			// While S1E1_ALLOWED is 0 the intercom test runs the test action; any later value
			// plays the "no more jokes" line instead.
			if (engine.Instance.globalQuestVariables[engine.S1E1_ALLOWED] == 0)
				engine.Instance.checkAction("USE", "S1E1_lab_intercom_test_from_hanged_terminal");
			if (engine.Instance.globalQuestVariables[engine.S1E1_ALLOWED] > 0)
				engine.Instance.checkAction("USE", "S1E1_intercom_no_more_jokes");
	}

		if (buttonType == "S1E1_minigame_hack_service_terminal") {
			// Moves the service-terminal problem to 5, which is past the value 4 that
			// enableMainScreen needs to show the hack button again.
			engine.Instance.globalQuestVariables[engine.S1E1_FOUND_SERVICE_TERMINAL_PROBLEM] = 5;
			hackServiceButton.SetActive (false);
			hackServiceText.SetActive (true);
			hackServiceLoadingBar.SetActive (true);
			hackServiceLoadingProgress ();
		}

		if (buttonType == "S1E1_minigame_service_settings_camera") {
			// With access level 1 (camera access found in the infobase but no code yet) the code
			// keypad is shown; with any other level the first camera view opens at once.
			if (engine.Instance.globalQuestVariables[engine.S1E1_CAMERAS_ACCESS] == 1) {
				enableScreen("code_screen");
				return;
			}
			changeCameraScreen (0);
		}
		if (buttonType == "camera_right")
			changeCameraScreen (1);
		if (buttonType == "camera_left")
			changeCameraScreen (-1);
		if (buttonType == "backToService")
			enableScreen ("serviceScreen");

		if (buttonType == "S1E1_minigame_infobase")
			enableInfoBaseScreen ();
		if (buttonType.Contains ("infobase_tagbutton"))
			infobaseTagClicked (buttonType);

		// Keypad buttons are named "camera_code_access:<digit>".
		if (buttonType.Contains ("camera_code_access"))
			checkNextDigitInCode (buttonType);

		// Any button whose type equals the name of a scene object carrying a room-parameter or
		// training-picture component toggles that component.
		if (GameObject.Find (buttonType) != null) {
			if (GameObject.Find (buttonType).GetComponent<minigame_terminal_room_parameters> () != null)
				GameObject.Find (buttonType).GetComponent<minigame_terminal_room_parameters> ().switchParameter ();
			if (GameObject.Find (buttonType).GetComponent<minigame_terminal_training_pic_select> () != null)
				GameObject.Find (buttonType).GetComponent<minigame_terminal_training_pic_select> ().switchParameter ();
		}
	}

	/// <summary>
	/// Draws one frame of the hack bar and schedules the next one 0.3 s later. Eleven frames (0 to
	/// 10 stars) take about 3 s, then the status text switches to the done message.
	/// </summary>
	void hackServiceLoadingProgress () {
		string progressBar = string.Empty;

		if (loadingBar == 0)
			progressBar = "[----------]";
		if (loadingBar == 1)
			progressBar = "[*---------]";
		if (loadingBar == 2)
			progressBar = "[**--------]";
		if (loadingBar == 3)
			progressBar = "[***-------]";
		if (loadingBar == 4)
			progressBar = "[****------]";
		if (loadingBar == 5)
			progressBar = "[*****-----]";
		if (loadingBar == 6)
			progressBar = "[******----]";
		if (loadingBar == 7)
			progressBar = "[*******---]";
		if (loadingBar == 8)
			progressBar = "[********--]";
		if (loadingBar == 9)
			progressBar = "[*********-]";
		if (loadingBar == 10)
			progressBar = "[**********]";

		hackServiceLoadingBar.GetComponent<TextMesh>().text = progressBar;

		loadingBar++;
		if (loadingBar <= 10)
			Invoke ("hackServiceLoadingProgress", 0.3f);
		else
			hackServiceText.GetComponent<TextMesh>().text = textBase.Instance.getTextByID ("S1E1_minigame_hack_service_terminal_loading_done", 30);
	}

	/// <summary>
	/// Hides everything and then turns on each screen in screens whose name equals the given one;
	/// the standard header is restored on normal terminals because camera views turn it off.
	/// </summary>
	void enableScreen (string screen) {
		hideAllScreens ();
		if (normalTerminal)
			standartHeader.SetActive (true);

		for (int i = 0; i < screens.Length; i++)
			if (screens[i] != null)
				if (screens[i].name == screen)
					screens[i].SetActive (true);
	}
	void enableInfoBaseScreen () {
		enableScreen ("infoBaseScreen");
		infobaseSetTag ("init");
	}

	/// <summary>
	/// Splits the keypad button name at ":" and fills the first "_" in the buffer with that digit,
	/// e.g. "12___" plus 7 gives "127__".
	/// </summary>
	void checkNextDigitInCode (string buttonType) {
		string[] parameters = buttonType.Split(new[] {":"}, System.StringSplitOptions.None);
		int num = int.Parse (parameters[1]);

		if (codeFound)
			return;

		// The display is refreshed right below, so a pending reset from an earlier wrong code is
		// cancelled.
		CancelInvoke ("eraseWrongCode");

		string nextCode = string.Empty;
		bool set = false;

		for (int i = 0; i < 5; i++) {
			if (initCodeString.Substring (i,1) == "_" && set == false) {
					nextCode += num.ToString ();
					set = true;
			}
			else
				nextCode += initCodeString.Substring (i,1);
		}
		initCodeString = nextCode;
		codeTextObject.GetComponent<TextMesh>().text = initCodeString;

		// A full buffer is checked against a fixed five-digit code.
		if (!initCodeString.Contains ("_")) {
			if (initCodeString != "07734") {
				GameObject.Find ("scene_05_terminal_code_board").GetComponent<Animator>().Play("access_code_denied");
				// The buffer is cleared at once, but the wrong digits stay on screen until
				// eraseWrongCode shows the empty buffer 0.8 s later, during the denied animation.
				initCodeString = "_____";
				Invoke ("eraseWrongCode", 0.8f);
			} else {
				GameObject.Find ("scene_05_terminal_code_board").GetComponent<Animator>().Play("access_code_granted");
				codeFound = true;
				// Access level 2 makes the camera settings button skip the keypad from now on.
				engine.Instance.globalQuestVariables[engine.S1E1_CAMERAS_ACCESS] = 2;
				engine.Instance.playSoundByID ("minigame_success");
				engine.Instance.checkAction ("USE", "S1E1_get_password_to_camera");
				Invoke ("hideCodeScreen", 2f);
			}
		}
	}
	public void eraseWrongCode () {
		codeTextObject.GetComponent<TextMesh>().text = initCodeString;
	}
	/// <summary>
	/// Called by Invoke 2 s after a correct code, replacing the keypad with the first camera view.
	/// </summary>
	public void hideCodeScreen () {
		changeCameraScreen (0);
	}

	/// <summary>
	/// Loads a comma-separated list of linked tags for the given tag from textBase and labels up to
	/// tagButtons.Length buttons with them; buttons beyond the list keep an empty label. Each
	/// button gets the type "infobase_tagbutton:&lt;tag&gt;", which checkButton sends back here
	/// through infobaseTagClicked.
	/// </summary>
	void infobaseSetTag (string tag) {
		string stringTags = textBase.Instance.getTextByID ("S1E1_minigame_infobase_taglist_"+tag, 200);
		string[] tags = stringTags.Split(new[] {","}, System.StringSplitOptions.None);

		for (int i = 0; i < tagButtons.Length; i++) {
			tagButtons[i].transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = string.Empty;
			tagButtons[i].SetActive (false);
			if (i < tags.Length) {
				tagButtons[i].transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = textBase.Instance.getTextByID ("S1E1_minigame_infobase_tag_name_"+tags[i], 30);
				tagButtons[i].GetComponent<buttonHandler>().buttonType = "infobase_tagbutton:"+tags[i];
			}

			infobaseTagName.GetComponent<TextMesh>().text = textBase.Instance.getTextByID ("S1E1_minigame_infobase_tag_name_"+tag, 65);
			infobasePrintString.GetComponent<terminal_cursor>().setNewText (textBase.Instance.getTextByID ("S1E1_minigame_infobase_tag_"+tag, 65) + "\n\n>");
		}

		// Reading the "access" entry raises camera access to at least 1, which makes the camera
		// button open the code keypad; the hint line is spoken only the first time, while the
		// level is still 0.
		if (tag == "access") {
			if (engine.Instance.globalQuestVariables[engine.S1E1_CAMERAS_ACCESS] == 0)
				engine.Instance.rootObj.GetComponent<setSubtitles>().character_say ("S1E1_minigame_infobase_bind_camera_access");
			if (engine.Instance.globalQuestVariables[engine.S1E1_CAMERAS_ACCESS] < 1)
				engine.Instance.globalQuestVariables[engine.S1E1_CAMERAS_ACCESS] = 1;
			engine.Instance.checkAction ("USE", "S1E1_found_cameras_for_tips");
		}
		// This tag triggers a separate USE action.
		if (tag == "mailru")
			engine.Instance.checkAction ("USE", "S1E1_mailru_achivement");

		// All buttons were deactivated above; they now reappear one at a time.
		tagNum = 0;
		tagAppear ();
	}
	/// <summary>
	/// Shows one tag button at a time every 0.1 s, starting from scale 0.01. It stops at the end of
	/// the array or at the first button with an empty label.
	/// </summary>
	void tagAppear () {
		if (tagNum < tagButtons.Length && tagButtons[tagNum].transform.GetChild(0).gameObject.GetComponent<TextMesh>().text != string.Empty) {
			tagButtons[tagNum].transform.localScale = new Vector3 (0.01f, 0.01f, tagButtons[tagNum].transform.localScale.z);
			tagButtons[tagNum].SetActive (true);
			tagNum++;
			Invoke ("tagAppear", 0.1f);
		}
	}
	void infobaseTagClicked (string tag) {
		string[] parameters = tag.Split(new[] {":"}, System.StringSplitOptions.None);
		infobaseSetTag (parameters[1]);
	}

	/// <summary>
	/// type 0 selects camera 1 and +1/-1 step through cameras 1 to 3 with wrap-around, e.g. 3 + 1
	/// gives 1 and 1 - 1 gives 3. After the view is picked, every prop is hidden and only the ones
	/// matching current quest variables are shown.
	/// </summary>
	void changeCameraScreen (int type) {
		if (androidMessRoom)
			return;

		if (type == 0)
			cameraNum = 1;
		if (type == 1) {
			cameraNum ++;
			if (cameraNum > 3)
				cameraNum = 1;
		}
		if (type == -1) {
			cameraNum --;
			if (cameraNum < 1)
				cameraNum = 3;
		}

		if (cameraNum == 1)
			enableScreen ("cameraScreen_01");
		if (cameraNum == 2)
			enableScreen ("cameraScreen_02");
		if (cameraNum == 3)
			enableScreen ("cameraScreen_03");

		// Camera views take up the whole screen without the standard header.
		standartHeader.SetActive (false);

		for (int i = 0; i < cameraItems.Length; i++)
			if (cameraItems[i] != null)
				cameraItems[i].SetActive (false);

		if (cameraNum == 1) {
			if (engine.Instance.globalQuestVariables[engine.S1E1_REPAIR_NIPPERS] == 1)
				cameraItems[NIPPERS].SetActive (true);
			if (engine.Instance.globalQuestVariables[engine.S1E1_REPAIR_LAPTOP] > 0)
				cameraItems[TERMINAL].SetActive (true);
			if (engine.Instance.globalQuestVariables[engine.S1E1_REPAIR_LAPTOP] > 1)
				cameraItems[TERMINAL_CABLE].SetActive (true);
			if (engine.Instance.globalQuestVariables[engine.TERMINAL_LOCATION] == 3)
				cameraItems[ODDY_REPAIR].SetActive (true);
		}
		if (cameraNum == 2) {
			if (engine.Instance.globalQuestVariables[engine.S1E1_CABIN_CURTAINS] == 1)
				cameraItems[MONITOR].SetActive (true);
			if (engine.Instance.globalQuestVariables[engine.S1E1_CABIN_CURTAINS] == 2)
				cameraItems[CURTAIN].SetActive (true);
		}
		if (cameraNum == 3) {
			// The roomba is shown only while FIND_ROOMBA is 1 and the terminal is not in the mess
			// room; viewing it moves FIND_ROOMBA to 2, so later visits to this camera no longer
			// show it.
			if (engine.Instance.globalQuestVariables[engine.S1E1_FIND_ROOMBA] == 1 && engine.Instance.globalQuestVariables[engine.TERMINAL_LOCATION] != 1) {
				cameraItems[ROOMBA].SetActive (true);
				cameraItems[ROOMBA_DOOR].SetActive (true);
				cameraItems[ROOMBA_DOOR_HOLE].SetActive (true);
				engine.Instance.globalQuestVariables[engine.S1E1_FIND_ROOMBA] = 2;
			}
			if (engine.Instance.globalQuestVariables[engine.MESS_ROOM_READY_TO_REPAIR] == 2)
				cameraItems[BARTON].SetActive (true);
			if (engine.Instance.globalQuestVariables[engine.S1E1_COLLECT_ARBALET] == 0)
				cameraItems[ARBALET].SetActive (true);
			if (engine.Instance.globalQuestVariables[engine.TERMINAL_LOCATION] == 1)
				cameraItems[ODDY_MESS_ROOM].SetActive (true);
		}

		if (Application.platform == RuntimePlatform.Android) {
			androidMessRoom = true;
			Invoke ("freeAndroidMessRoom", 0.5f);
		}
	}
	/// <summary>
	/// Normal terminals show the main text at once and show the hack button only when the service
	/// problem is at 4 and TERMINAL_LOCATION is 3. Other terminals clear the text and print the
	/// error 1.4 s later.
	/// </summary>
	void enableMainScreen () {
		hideAllScreens ();
		enableScreen ("initialScreen");
		if (normalTerminal) {
			hackServiceButton.SetActive (false);
			hackServiceText.SetActive (false);
			hackServiceLoadingBar.SetActive (false);
			if (engine.Instance.globalQuestVariables[engine.S1E1_FOUND_SERVICE_TERMINAL_PROBLEM] == 4 && engine.Instance.globalQuestVariables[engine.TERMINAL_LOCATION] == 3)
				hackServiceButton.SetActive (true);
			textPrintString.GetComponent<terminal_cursor>().setNewText (textBase.Instance.getTextByID ("S1E1_lab_terminal_ok_text", 100) + "\n\n\n>");
		}

		if (!normalTerminal) {
			textPrintString.GetComponent<terminal_cursor>().setNewText (string.Empty);
			Invoke ("printErrorMessage", 1.4f);
		}
	}
	void enableTasks () {
		hideAllScreens ();
		enableScreen ("objectivesScreen");
	}

	/// <summary>
	/// Reads the target room (01 to 04) and state from the button name and stores 1 for on or 0 for
	/// off in quest variables 21 to 24. The name is expected to contain one of those numbers;
	/// messRoom stays 0 otherwise.
	/// </summary>
	void messRoomButtonsCheckButton (string buttonType) {
		if (androidMessRoom)
			return;

		bool param = false;
		int messRoom = 0;

		if (buttonType.Contains ("on"))
			param = true;
		if (buttonType.Contains ("01"))
			messRoom = 1;
		if (buttonType.Contains ("02"))
			messRoom = 2;
		if (buttonType.Contains ("03"))
			messRoom = 3;
		if (buttonType.Contains ("04"))
			messRoom = 4;

		if (param)
			engine.Instance.globalQuestVariables[20+messRoom] = 1;
		if (!param)
			engine.Instance.globalQuestVariables[20+messRoom] = 0;

		messRoomButtonsCheck ();

		if (Application.platform == RuntimePlatform.Android) {
			androidMessRoom = true;
			Invoke ("freeAndroidMessRoom", 0.5f);
		}
	}
	void freeAndroidMessRoom () {
		androidMessRoom = false;
	}
	/// <summary>
	/// For each room light, the "on" button is shown while the light is off and the "off" button
	/// while it is on, so only the action that changes the state is offered.
	/// </summary>
	void messRoomButtonsCheck () {
		for (int i = 1; i < 5; i++) {
			if (engine.Instance.globalQuestVariables[20+i] == 0) {
				setButton ("S1E1_minigame_mess_room_light_0"+i+"_on", true);
				setButton ("S1E1_minigame_mess_room_light_0"+i+"_off", false);
			}
			else {
				setButton ("S1E1_minigame_mess_room_light_0"+i+"_on", false);
				setButton ("S1E1_minigame_mess_room_light_0"+i+"_off", true);
			}
		}
	}
	/// <summary>
	/// Every slot in messButtons must be filled, because each one's name is read without a null
	/// check.
	/// </summary>
	void setButton (string buttonType, bool enable) {
		for (int i = 0; i < messButtons.Length; i++)
			if (messButtons[i].name == buttonType)
				messButtons[i].SetActive (enable);
	}

	void enableIntercom () {
		hideAllScreens ();
		enableScreen ("testIntercomScreen");
		refreshVolume (0);
	}
	/// <summary>
	/// A stored volume of 0 counts as unset and becomes 4. The new value is clamped to 1 to 8, and
	/// the first that many child sprites are lit while the rest are dimmed; e.g. 4 minus 1 gives 3,
	/// which lights children 0 to 2.
	/// </summary>
	void refreshVolume (int vol) {
		if (engine.Instance.globalQuestVariables[engine.INTERCOM_VOLUME] == 0)
			engine.Instance.globalQuestVariables[engine.INTERCOM_VOLUME] = 4;

		engine.Instance.globalQuestVariables[engine.INTERCOM_VOLUME] += vol;

		if (engine.Instance.globalQuestVariables[engine.INTERCOM_VOLUME] < 1)
			engine.Instance.globalQuestVariables[engine.INTERCOM_VOLUME] = 1;
		if (engine.Instance.globalQuestVariables[engine.INTERCOM_VOLUME] > 8)
			engine.Instance.globalQuestVariables[engine.INTERCOM_VOLUME] = 8;
		
		for (int i = 0; i < volumes.transform.childCount; i++) {
			volumes.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color (0,0,0,0.3f);
			if (i < engine.Instance.globalQuestVariables[engine.INTERCOM_VOLUME])
				volumes.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color (1,1,1,1);
		}
	}
	/// <summary>
	/// Turns off the three fixed screens and every screen in the array before a new one is shown.
	/// </summary>
	void hideAllScreens () {
		objectivesScreen.SetActive (false);
		initialScreen.SetActive (false);
		testIntercomScreen.SetActive (false);

		for (int i = 0; i < screens.Length; i++)
			if (screens[i] != null)
				screens[i].SetActive (false);
	}
}
