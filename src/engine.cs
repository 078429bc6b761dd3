/*
 * Runs the game's script logic and keeps its state across scenes from one object that is not
 * destroyed on scene loads. Starting or loading a game parses text logic scripts into a rule
 * table. checkAction matches an action and object against that table, tests the rule's state
 * conditions and runs its comma-separated commands: animation states, scene changes, inventory,
 * sounds, globals and delayed AFTER callbacks. Before each scene switch the scene's animator
 * states, camera X and character position go into a per-scene slot and come back when that scene
 * loads again. Game and option saves copy these arrays into dataForSave and dataForOptions and
 * back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

/// <summary>
/// Главный модуль, управляет логикой.
/// </summary>
public class engine : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; waitForAction also calls back through it.
	/// </summary>
	public static engine Instance;
	
	/// <summary>
	/// Index of the last row written by parseFile. checkAction scans rows 0 through this value
	/// inclusive.
	/// </summary>
	private int logic_conditions_counter;

	/// <summary>
	/// parseLogic uses slot 0 for episodes 0 and 1, slots 1 and 2 for episode 2, and slot 4 for
	/// episode 9. Slot 3 is appended after them for every episode.
	/// </summary>
	public TextAsset[] logicScript = new TextAsset[10]; //externally added logicSciprts

	/// <summary>
	/// Column 0 holds the action, 1 the object or ANY_OBJECT, 2 the state conditions or "nil", and
	/// 3 the comma-separated command list. A row's index is the line's position across all parsed
	/// files combined, so 3000 rows bound the total line count.
	/// </summary>
	private string[,] logicConditions = new string [3000,4];// logic array conditions
	
	/// <summary>
	/// Names the rule an AFTER check may fire, matched against column 1. SETAFTER and startNewGame
	/// set it. checkAction clears it when an AFTER rule fires or when nothing matches.
	/// </summary>
	public string afterAction;

	/// <summary>
	/// These constants index globalQuestVariables. Scripts name them as text in GLOBALVARIABLE
	/// conditions and SETGLOBAL, and the name is resolved by reflection, so renaming a constant
	/// breaks every script line that uses it. Values must stay below 100, the array length.
	/// </summary>
	public const int CARD_FOUND=1;
	public const int CARD_TAKEN=2;
	public const int TERMINAL_ACCESS_GRANTED=3;
	public const int NAVCOMP_ENABLED=4;
	public const int TELE_ENABLED=5;
	public const int PLANETS_CALCULATED=6;
	public const int TELESCOPE_CALCULATED=7;
	public const int PLANETS_ENTERED=8;
	public const int TELESCOPE_ENTERED=9;
	public const int JOKES_COUNT=10;
	public const int CODE_FOUND=11;
	public const int ALERT_WAS_ENABLED=12;
	public const int DONUTS=13;
	public const int DIET_MINIGAME_START=14;
	public const int SPECIAL_MODE=15;
	public const int CUT_SCENE_ENABLED=16;
	public const int INTERCOM_VOLUME=17;
	public const int SHOW_INTERFACE=18;
	public const int S1E1_BARTON_LOCATION=19;
	public const int S1E1_ALLOWED=20;
	public const int S1E1_MESS_ROOM_LIGHT_1=21;
	public const int S1E1_MESS_ROOM_LIGHT_2=22;
	public const int S1E1_MESS_ROOM_LIGHT_3=23;
	public const int S1E1_MESS_ROOM_LIGHT_4=24;
	public const int TERMINAL_LOCATION=25;
	public const int MESS_ROOM_READY_TO_REPAIR=26;
	public const int S1E1_CABIN_MINIGAME_FINISHED=27;
	public const int S1E1_FOUND_SERVICE_TERMINAL_PROBLEM=28;
	public const int S1E1_LAB_EM_NEAR=29;
	public const int S1E1_FIND_ROOMBA=30;
	public const int S1E1_FIX_TRAINING=31;
	public const int S1E1_FIX_LAB=32;
	public const int S1E1_PLASMA_CUTTER_OFF=33;
	public const int S1E1_CAT_IS_SATIESFIED=34;
	public const int S1E1_GAMEBOY_FOUND=35;
	public const int S1E1_WIN_HIDE_AND_SEEK=36;
	public const int S1E1_SHOW_SLINGSHOT=37;
	public const int S1E1_PASS_TO_NAV=38;
	public const int S1E1_READY_TO_ROVER=39;
	public const int S1E1_CABIN_MONITOR=40;
	public const int S1E1_TRAINING_PICS=41;
	public const int S1E1_LAB_LIGHT=42;
	public const int S1E1_SHOWER_VENT=43;
	public const int S1E1_CORR_VENT=44;
	public const int S1E1_CAMERAS_ACCESS=45;
	public const int S1E1_COLLECT_ARBALET=46;
	public const int S1E1_CABIN_CURTAINS=47;
	public const int S1E1_REPAIR_NIPPERS=48;
	public const int S1E1_REPAIR_LAPTOP=49;
	public const int S1E1_CAN_PROJECTOR_ITEMS=50;
	public const int S1E1_FINISHED=51;
	public const int S1E1_MESS_ROOM_FIXED=52;
	public const int S1E1_LAB_PINS=53;
	public const int S1E1_CURRENT_MUSIC=54;
	public const int S1E1_MICROSCREW_COLLECTED=55;
	public const int CURRENT_EPISODE=56;
	public const int S1E1_STARTING=57;
	public const int S1E2_ALLOWED_LEAVE_CABIN=58;
	public const int S1E2_ICE_IN_BARTON=59;
	public const int S1E2_READY_TO_JUMP=60;
	public const int S1E2_ROPE_ON_ODDY=61;
	public const int S1E2_SHIP_JUMP_NOW=62;
	public const int S1E2_SHIP_BALL_TAKEN=63;
	public const int S1E2_WAREHOUSE_EXIT=64;
	public const int S1E2_NAV_COMP_ACCESS=65;
	public const int S1E2_NAV_CALLING_GIRL=66;
	public const int S1E2_MOVE_ROVER=67;
	public const int S1E2_CONSOLE_POSITION_1=68;
	public const int S1E2_CONSOLE_POSITION_2=69;
	public const int S1E2_CONSOLE_POSITION_3=70;
	public const int S1E2_MESS_ROOM_HUNT_FIRST=71;
	public const int S1E2_FLASHBACK_ADA=72;
	public const int S1E2_NAV_COMP_01=73;
	public const int S1E2_NAV_COMP_02=74;
	public const int S1E2_BROKEN_PIPE=75;
	public const int S1E2_UPSIDE_DOWN=76;
	public const int S1E2_NO_NEED_CARD=77;
	
//	Episode 0,start menu
	public const int S1E0_TUTORIAL=78;
	
//	double couplers puzzle
	public const int S1E0_PISTON_CAP=79;
	/// <summary>
	/// One reused record. saveGameToDisc fills it, and both loadGameFromDisc and checkIfSaveisValid
	/// replace it with what saveLoad.Load returns.
	/// </summary>
	public dataForSave DATA;
	
	public dataForOptions DATA_OPTIONS;


	public bool gameLaunched;

	/// <summary>
	/// Character position per scene slot, indexed by the same slot number as objectConditions.
	/// </summary>
	private float[] savedCharacterPosX=new float[100];
	private float[] savedCharacterPosY=new float[100];
	
	/// <summary>
	/// Zeroed by startNewGame and indexed by the constants above. On save the array reference
	/// itself goes into DATA, and on load it is replaced by the stored one.
	/// </summary>
	public int[] globalQuestVariables=new int [100];
	/// <summary>
	/// Raised by one on each 60-second gameTimer call and capped at 30000.
	/// </summary>
	public int gameTime;

	public GameObject rootObj;
	/// <summary>
	/// Raised with gameTime but capped at 5. change_object_state resets it to 0 on every state
	/// change.
	/// </summary>
	public int tipsTime;

	/// <summary>
	/// Per scene slot, rows 0 to 99 hold an animator object's name in column 0 and its state hash
	/// as a string in column 1. Row 100, column 0 holds the name of the scene that owns the slot;
	/// every lookup finds a slot through that cell.
	/// </summary>
	public string[,,] objectConditions=new string  [100,105,2];

	/// <summary>
	/// A slot is marked once saveSceneState has stored it, and sceneLoaded restores a scene only
	/// then. progressChecked is set by the PROGRESS command.
	/// </summary>
	public bool[] sceneInited=new bool [100];
	public bool[] progressChecked=new bool [100];

	/// <summary>
	/// Camera X per scene slot, written on save and applied on restore.
	/// </summary>
	private float[] currentCameraPositionsX=new float [100];

	/// <summary>
	/// Bounds the slot scans. Several methods declare a local of the same name, so they read the
	/// bound through this.sceneCounter.
	/// </summary>
	public int sceneCounter=100;
	public GameObject soundObject;
	public GameObject musicObject;
	public GameObject soundContainer;
	public bool isMusicOn;
	public bool isSocialOn;
	public bool notSocialFirstTime;

	public bool specialIsSpeaking;
	public bool specialIsSpeakingOver;
	
	/// <summary>
	/// Achievement flags by number. Entries 110 and 111 also carry isSocialOn and
	/// notSocialFirstTime in the options file. loadOptionsFromDisc replaces the array with the
	/// stored one, or with 120 entries when reading fails.
	/// </summary>
	public bool [] coffeeCheck=new bool [1];
	public int coffeeCheckLen=12;

	/// <summary>
	/// loadGameFromDisc reads this by episode number on Android: an entry of 0 for an episode below
	/// 6 stops the load.
	/// </summary>
	public int[] epsD=new int [5];
	
	public GameObject spark;
	public GameObject menuMusic;
	
	/// <summary>
	/// previousScene is the target of CHANGE_PREVIOUS_SCENE and of loading any slot other than 1.
	/// changeScene does not update it when entering or leaving menu_credits.
	/// </summary>
	public string currentScene="main_menu";
	public string previousScene="main_menu";
	
	public GameObject SteamObj;

	public Vector3 characterPos;
	/// <summary>
	/// Slot number of currentScene from getCurrentSceneNum, so it is 99 when the scene has no slot.
	/// </summary>
	public int globalCurrentSceneNum;

	public GameObject msgWindow;
	
	public bool specialMode;
	public bool S1E1_docking_first_attempt=true;

	public bool warningOnScreen;
	
	public bool changingScene;
	/// <summary>
	/// Set at the end of loadGameFromDisc and consumed once by sceneLoaded, which starts
	/// currentMusic.
	/// </summary>
	public bool playMusicAfterLoad;
	public string currentMusic;
	
	public GameObject textToVoice;
	
	public bool isTipsOn=true;
	public bool isVoiceOn=true;

	/// <summary>
	/// Last row written while parseLogic chains parseFile calls. It starts at -1 so the first line
	/// of the first file lands in row 0.
	/// </summary>
	private int tmpLogicCounter;
	
	void Start () {
		game_interface.Instance.GetComponent<game_interface>().setDefaultLanguage();

		GetComponent<eps>().getEps();
		// Options must load before the menu music check below reads isMusicOn, and before the
		// language choice they store takes effect.
		loadOptionsFromDisc();
		GetComponent<socialServices>().init();
		saySpecialGreeting();
		SceneManager.LoadScene("main_menu");
		// Starts the self-rescheduling 60-second counter.
		Invoke("gameTimer",60);
		if(isMusicOn){menuMusic.GetComponent<AudioSource>().Play();}
		
		// On Android the screen is kept awake. Other platforms get a 60 fps target instead.
		if(Application.platform==RuntimePlatform.Android){
			Screen.sleepTimeout=SleepTimeout.NeverSleep;
		}
		
		if(Application.platform!=RuntimePlatform.Android){
			Application.targetFrameRate = 60;
		}
	}

	void saySpecialGreeting(){
		textToVoice.GetComponent<TestVoice>().sayText("special_mode_greeting");
	}

	
	/// <summary>
	/// Each call schedules the next one 60 seconds later. After 8 calls gameTime is 8 while
	/// tipsTime stays at 5.
	/// </summary>
	void gameTimer(){
		gameTime++;
		tipsTime++;
		if(tipsTime>5){
			tipsTime=5;
		}
		if(gameTime>30000){
			gameTime=30000;
		}
		Invoke("gameTimer",60);
	}

	/// <summary>
	/// Resets the per-game arrays and tasks, stores the episode, parses its logic and text, then
	/// loads the first scene. Only episodes 1, 2 and 9 choose a starting scene and afterAction
	/// here.
	/// </summary>
	public void startNewGame(int epNum){
		
		gameLaunched=true;
		gameTime=0;

		for(int i=0;i<sceneInited.Length;i++){
			sceneInited[i]=false;
			progressChecked[i]=false;
		}

		for(int i=0;i<globalQuestVariables.Length;i++){
			globalQuestVariables[i]=0;
		}
        
        // The episode is stored after zeroing so that a later load can reparse the same logic from
        // this value.
        globalQuestVariables[CURRENT_EPISODE]=epNum;
		for(int i=0;i<game_interface.Instance.tasks.Length;i++){
			game_interface.Instance.tasks[i]=string.Empty;
		}
		
		parseLogic(epNum);
		textBase.Instance.parseAdditionalText(epNum);
		
		GetComponent<soundManager>().serviceStopAllMusic();
		
		
		if(epNum==1){
            // The first scene's AFTER check fires the rule whose object column carries this name.
            afterAction="S1E1_start_cutscene_01";
			currentScene="S1E1_start_cutscene_01";
		}
		if(epNum==2){
			afterAction="S1E2_start_cutscene_02";
			currentScene="S1E2_flashback_house";
		}
		if(epNum==9){
			afterAction="firstCutscene_01";
			currentScene="game_scene";
		}
		
		// LoadScene completes on a later frame, so the lines after it still run against the old
		// scene.
		SceneManager.LoadScene(currentScene);
		Resources.UnloadUnusedAssets();
		
		game_interface.Instance.removeAllObjects();
		// SPECIAL_MODE mirrors the specialMode flag into the globals so script conditions can test
		// it with GLOBALVARIABLE.
		if(!specialMode){
			globalQuestVariables[SPECIAL_MODE]=0;
		}
		if(specialMode){
			globalQuestVariables[SPECIAL_MODE]=1;
			textToVoice.GetComponent<TestVoice>().sayText("S1E1_special_locations_intro");
		}	
	}
	
	/// <summary>
	/// Clears all 3000 rows so rules from a previous episode cannot match. Files are appended in
	/// order with slot 3 last, and because checkAction takes the first matching row, earlier files
	/// win. Example: episode 2 parses slots 1, 2, then 3.
	/// </summary>
	private void parseLogic(int epNum){
		for(int i=0;i<logicConditions.GetLength(0);i++){//erasing logic conditions
			logicConditions[i,0]=null;
			logicConditions[i,1]=null;
			logicConditions[i,2]=null;
			logicConditions[i,3]=null;
		}
		tmpLogicCounter=-1;
		if(epNum==0 || epNum==1){parseFile(logicScript[0]);}
		if(epNum==2){
			parseFile(logicScript[1]);
			parseFile(logicScript[2]);
		}
		if(epNum==9){
			parseFile(logicScript[4]);
		}
		parseFile(logicScript[3]);
	}
	
	/// <summary>
	/// Every line advances the row index. Comment and empty lines leave their row null, and a null
	/// row never matches an action. Example line:
	/// CONDITIONS[ACTION(use),OBJECT(door),OBJECT_STATES(nil)]|ACTIONS[TALK(x),WAIT(1)] becomes the
	/// row use, door, nil, "TALK(x),WAIT(1)".
	/// </summary>
	private void parseFile(TextAsset currentLogicScript){
		string[] lines=currentLogicScript.text.Split('\n');
		int local_counter=tmpLogicCounter;
		foreach(string s in lines){
			local_counter++;
			// A line containing "//" anywhere is skipped whole, not just from that point on.
			if(!s.Contains("//") && s!=string.Empty){
				
				string[] parts = s.Split('|');
				
				parts[0]=parts[0].Replace("CONDITIONS[",string.Empty).Replace("]",string.Empty);
				parts[1]=parts[1].Replace("ACTIONS[",string.Empty).Replace("]",string.Empty);		
								
				// The condition part is split on commas, which is why the state list inside
				// OBJECT_STATES separates its entries with ';'.
				string[] parts2=parts[0].Split(',');
				
				string action=parts2[0].Replace("ACTION(",string.Empty).Replace(")",string.Empty);
				string _object=parts2[1].Replace("OBJECT(",string.Empty).Replace(")",string.Empty);
				string object_conditions=parts2[2].Replace("OBJECT_STATES(",string.Empty).Replace(")",string.Empty);
				
				logicConditions[local_counter,0]=action;
				logicConditions[local_counter,1]=_object;
				logicConditions[local_counter,2]=object_conditions;
				logicConditions[local_counter,3]=parts[1];
			}
		}
		// Both counters are set so the next file continues after this one and checkAction scans up
		// to the last line.
		tmpLogicCounter=local_counter;
		logic_conditions_counter=local_counter;
	}
	
	
	/// <summary>
	/// Scans rows in order and acts on the first that fits, then returns. A row fits if its object
	/// matches exactly, or is ANY_OBJECT, and its state conditions hold. An AFTER call instead fits
	/// a row whose object equals the pending afterAction. If nothing fits, the pending afterAction
	/// is dropped.
	/// </summary>
	public void checkAction(string currentAction,string currentObject){
		if(specialMode){
			GetComponent<soundManager>().stopSoundByID("steps_loop");
		}

		for(int i=0;i<=logic_conditions_counter;i++){
			if(currentAction==logicConditions[i,0]){
				if((currentObject==logicConditions[i,1] || logicConditions[i,1]=="ANY_OBJECT") &&checkObjectConditions(logicConditions[i,2])){
					// An ANY_OBJECT rule gives way to object-specific text. For object lamp and
					// action look, if textBase holds "lamp_look", the dialog
					// "lamp_look^dialogSet^1" is spoken instead of the rule's commands.
					if(logicConditions[i,1]=="ANY_OBJECT" && textBase.Instance.getTextByID(currentObject+"_"+currentAction,30)!="not_found") {
						implementActions("TALK("+textBase.Instance.getTextFullID(currentObject+"_"+currentAction+"^dialogSet^1")+")");
						return;
					}
					implementActions(logicConditions[i,3]);
					game_interface.Instance.hideInventoryObjectSelection();
					return;
				}
				// afterAction is cleared before the commands run, so a SETAFTER among them sets
				// the next link of the chain and is not wiped.
				if(currentAction=="AFTER" && logicConditions[i,1]==afterAction && checkObjectConditions(logicConditions[i,2])){
					afterAction=string.Empty;
					implementActions(logicConditions[i,3]);
					return;
				}
			}
		}
		afterAction=string.Empty;
		game_interface.Instance.hideInventoryObjectSelection();
	}
	
	
	/// <summary>
	/// "nil" means no conditions. Otherwise the name=value entries split by ';' must all hold, and
	/// every entry is checked without stopping early. Example:
	/// "door=open;GLOBALVARIABLE%CODE_FOUND=1" holds when the door's layer-0 state is "open" and
	/// globalQuestVariables[11] is 1.
	/// </summary>
	private bool checkObjectConditions (string object_conditions){
		
		if(object_conditions=="nil"){return true;}

		string[] parts=object_conditions.Split(';');
		bool conditionMet=true;
		foreach(string s in parts){
			string[] parts2=s.Split('=');
			// A plain entry names a scene object. A missing object fails, and an object without an
			// Animator passes.
			if(parts2[1]!="inhand" && !parts2[0].Contains("GLOBALVARIABLE") && parts2[1]!="inInventory"){
				GameObject local_go=GameObject.Find(parts2[0]);
				if(local_go==null){
					conditionMet=false;}
                if(local_go!=null && local_go.GetComponent<Animator> () != null){
			        if(!local_go.GetComponent<Animator> ().GetCurrentAnimatorStateInfo(0).IsName(parts2[1])){
						conditionMet=false;
    			    }
                }
			}
			if(parts2[1]=="inhand"){
				// With nothing selected the entry fails. With a selection, its sceneObjectName
				// must equal the entry's name.
				if(!game_interface.Instance.inventoryObjectSelected){conditionMet=false;}
				if(game_interface.Instance.currentInventoryActiveObject!=null &&game_interface.Instance.currentInventoryActiveObject.GetComponent<inventory_object>()!=null &&game_interface.Instance.currentInventoryActiveObject.GetComponent<inventory_object>().sceneObjectName!=parts2[0]){
					conditionMet=false;
				}
			}
			if(parts2[1]=="inInventory"){
				bool objFound=false;
				for(int i=0;i<game_interface.Instance.inventory.Length-1;i++){
					if(game_interface.Instance.inventory[i]!=null && game_interface.Instance.inventory[i].GetComponent<inventory_object>().sceneObjectName==parts2[0]){	
						objFound=true;
					}
				}
				if(!objFound){ conditionMet=false;}
			}
			if(parts2[0].Contains("GLOBALVARIABLE")){
				string[] parts3=parts2[0].Split('%');
				// The text after '%' must name a public field of this class. Otherwise GetField
				// returns null and the call throws. A non-numeric value makes int.Parse throw.
				if(globalQuestVariables[(int)GetType().GetField(parts3[1]).GetValue(this)]!=int.Parse(parts2[1])){
					conditionMet=false;
				}
			}
		}
		return conditionMet;
	}
	
//	for debug only
	public void debugAction(string debugActionString){
		// Runs a command string directly, without any condition check.
		implementActions(debugActionString);
	}
	
	
	/// <summary>
	/// Commands are recognised with Contains on the whole command, arguments included, so an
	/// argument must not contain another keyword in upper case. Arguments also cannot contain
	/// commas, and every ')' in them is removed.
	/// </summary>
	private void implementActions(string actionsString){
		string[] actions=actionsString.Split(',');
		foreach (string localAction in actions){
			Debug.Log("Implement action:"+localAction);
			bool actionFound=false;
			if(localAction.Contains("CHANGE_STATE")){
				string tempStr=localAction.Replace("CHANGE_STATE(",string.Empty).Replace(")",string.Empty);
				string[] tempStrs=tempStr.Split('=');
				// CHANGE_STATE(object=state) plays that animator state in the loaded scene.
				change_object_state(tempStrs[0],tempStrs[1]);
				actionFound=true;
			}
			if(localAction.Contains("REMOTE_STATE")){
				string tempStr=localAction.Replace("REMOTE_STATE(",string.Empty).Replace(")",string.Empty);
				// REMOTE_STATE(scene%object=state) edits another scene's saved slot.
				remoteChangeObject(tempStr);
				actionFound=true;
			}		
			if(localAction.Contains("CHAR_MOVE")){
				string tempStr=localAction.Replace("CHAR_MOVE(",string.Empty).Replace(")",string.Empty);
				game_interface.Instance.currentAction=string.Empty;
				character.Instance.scriptMoving=true;
				game_interface.Instance.currentObject=GameObject.Find(tempStr);
				// The walk target is the position of the object's first child. The object's own
				// position is passed as the second point.
				Vector2 gameObjPos=GameObject.Find(tempStr).transform.GetChild(0).transform.position;
				character.Instance.setMovement(gameObjPos,GameObject.Find(tempStr).transform.position,true);
				actionFound=true;
			}
			if(localAction.Contains("CHAR_STATE")){
				string tempStr=localAction.Replace("CHAR_STATE(",string.Empty).Replace(")",string.Empty);
				// These states mark an interaction as in progress on game_interface.
				if(
					tempStr=="char_use" ||
					tempStr=="char_small_use_from_stool" ||
					tempStr=="char_from_floor" ||
					tempStr=="char_floor_up"||
					tempStr=="char_turn_and_work" ||
					tempStr=="char_sit" ||
					tempStr=="char_sit_to_chair" ||
					tempStr=="char_go_to_bed" ||
				    tempStr=="jr_use"||
				    tempStr=="jr_sit_use" ||
				    tempStr=="jr_use_up" ||
				    tempStr=="jr_mirror" ||
				    tempStr=="jr_bench" ||
				    tempStr=="jr_pet_cat"
				    ){
					game_interface.Instance.isActionPerformed=true;
					game_interface.Instance.isCharMakingAction=true;
				}
				character.Instance.setCharacterState(tempStr);
				// Every other state lifts forbidToMove.
				if(tempStr!="char_sleep" && tempStr!="char_switch_alarm" && tempStr!="cliveland_throw_alarm"){
					character.Instance.forbidToMove=false;
				}
				actionFound=true;
			}
			// The scene name is stored and the load happens one second later in changeSceneIngame,
			// after blackIn is shown at zero alpha.
			if(localAction.Contains("CHANGE_SCENE")){
				game_interface.Instance.hideActionInterface("empty");
				string tempStr=localAction.Replace("CHANGE_SCENE(",string.Empty).Replace(")",string.Empty);
				actionFound=true;
				nextSceneToChange=tempStr;
				game_interface.Instance.blackIn.GetComponent<SpriteRenderer>().color=new Color(1f,1f,1f,0f);
				game_interface.Instance.blackIn.SetActive(true);
				
				Cursor.SetCursor(game_interface.Instance.defaultCursor,Vector2.zero,CursorMode.Auto);
				game_interface.Instance.isActionPerformed=true;
                Invoke("changeSceneIngame",1f);
			}
			// Uses previousScene. blackIn's colour is not reset on this path.
			if(localAction.Contains("CHANGE_PREVIOUS_SCENE")){
				game_interface.Instance.hideActionInterface("empty");
				actionFound=true;
				nextSceneToChange=previousScene;
				game_interface.Instance.blackIn.SetActive(true);
				game_interface.Instance.isActionPerformed=true;
				Invoke("changeSceneIngame",1f);
			}
			if(localAction.Contains("TALK")){
				string tempStr=localAction.Replace("TALK(",string.Empty).Replace(")",string.Empty);
				GetComponent<setSubtitles>().character_say (tempStr);
				actionFound=true;
			}			
			if(localAction.Contains("SETAFTER")){
				string tempStr=localAction.Replace("SETAFTER(",string.Empty).Replace(")",string.Empty);
				afterAction=tempStr;
				actionFound=true;
			}	
			if(localAction.Contains("TAKE")){
				string tempStr=localAction.Replace("TAKE(",string.Empty).Replace(")",string.Empty);
				game_interface.Instance.addItemToInventory(tempStr);
				actionFound=true;
			}
			if(localAction.Contains("DROP")){
				string tempStr=localAction.Replace("DROP(",string.Empty).Replace(")",string.Empty);
				game_interface.Instance.removeItemFromInventory(tempStr);
				actionFound=true;
			}
			// WAIT(seconds) calls waitForAction after the delay, which runs
			// checkAction("AFTER","AFTER"). Pair it with SETAFTER: "SETAFTER(x),WAIT(2)" fires the
			// AFTER rule for x two seconds later, unless changeScene cancels it first. float.Parse
			// follows the current culture.
			if(localAction.Contains("WAIT")){
				string tempStr=localAction.Replace("WAIT(",string.Empty).Replace(")",string.Empty);
				Invoke("waitForAction",float.Parse(tempStr));
				actionFound=true;
			}
			if(localAction.Contains("SETGLOBAL")){
				string tempStr=localAction.Replace("SETGLOBAL(",string.Empty).Replace(")",string.Empty);
				string[] tempStrs=tempStr.Split('=');
				// SETGLOBAL(NAME=value) resolves the name by reflection. "SETGLOBAL(DONUTS=3)"
				// sets globalQuestVariables[13] to 3.
				globalQuestVariables[(int)GetType().GetField(tempStrs[0]).GetValue(this)]=int.Parse(tempStrs[1]);
				actionFound=true;
			}
			if(localAction.Contains("SOUND_PLAY")){
				Debug.Log("Implement action:"+localAction);
				string tempStr=localAction.Replace("SOUND_PLAY(",string.Empty).Replace(")",string.Empty);
				playSoundByID(tempStr);
				actionFound=true;
			}
			if(localAction.Contains("SOUND_STOP")){
				string tempStr=localAction.Replace("SOUND_STOP(",string.Empty).Replace(")",string.Empty);
				GetComponent<soundManager>().stopSoundByID(tempStr);
				actionFound=true;
			}
			if(localAction.Contains("MUSIC_PLAY")){
				string tempStr=localAction.Replace("MUSIC_PLAY(",string.Empty).Replace(")",string.Empty);
				GetComponent<soundManager>().playMusicByID(tempStr);
				actionFound=true;
			}
			if(localAction.Contains("MUSIC_STOP")){
				string tempStr=localAction.Replace("MUSIC_STOP(",string.Empty).Replace(")",string.Empty);
				GetComponent<soundManager>().stopMusicById(tempStr);
				actionFound=true;
			}
			if(localAction.Contains("PROGRESS")){
				string tempStr=localAction.Replace("PROGRESS(",string.Empty).Replace(")",string.Empty);
				setProgress(tempStr);
				actionFound=true;
			}
			if(localAction.Contains("ACHIVEMENT")){
				
				string tempStr=localAction.Replace("ACHIVEMENT(",string.Empty).Replace(")",string.Empty);
				
				// ACHIVEMENT(n) requires an integer argument.
				giveAchivement(int.Parse(tempStr));
				actionFound=true;
			}
			if(localAction.Contains("TASK_SET")){
				string tempStr=localAction.Replace("TASK_SET(",string.Empty).Replace(")",string.Empty);
				game_interface.Instance.setNewTask(tempStr);
				actionFound=true;

			}
			if(localAction.Contains("TASK_COMPLETE")){
				
				string tempStr=localAction.Replace("TASK_COMPLETE(",string.Empty).Replace(")",string.Empty);
				game_interface.Instance.finishTask(tempStr);
				actionFound=true;
			}
			if(localAction.Contains("MOUSE_BLOCK")){
				game_interface.Instance.mouseScriptBlocked=true;
				actionFound=true;
			}
			if(localAction.Contains("MOUSE_UNBLOCK")){
				game_interface.Instance.mouseScriptBlocked=false;
				actionFound=true;
			}
			if(localAction.Contains("CHAR_BLOCK")){
				if(character.Instance!=null){character.Instance.charBlocked=true;}
				actionFound=true;
			}
			if(localAction.Contains("CHAR_UNBLOCK")){
				if(character.Instance!=null){character.Instance.charBlocked=false;}
				actionFound=true;
			}
			if(localAction.Contains("CHAR_FLIPX")){
				if(character.Instance!=null){
					character.Instance.flip();
				}
				actionFound=true;
			}
			if(localAction.Contains("HIDE_INTERFACE")){
				game_interface.Instance.hideInventoryInterface();
				actionFound=true;
			}
			if(localAction.Contains("SHOW_INTERFACE")){
				game_interface.Instance.showInventoryInterface();
				actionFound=true;
			}
			if(localAction.Contains("AUTOSAVE")){
				// The save to slot 1 runs 0.3 seconds later, and it also snapshots the current
				// scene.
				Invoke("autosave",0.30f);
				actionFound=true;
			}
			if(localAction.Contains("SPECIAL_TASKS")){
				special_say_tasks();
				actionFound=true;
			}
			
			// An unrecognised command is only logged. The remaining commands still run.
			if(!actionFound){
				Debug.Log("WARNING! action:"+localAction+" not recognized");
			}
		}
	}
	
	private void waitForAction(){
		Instance.checkAction("AFTER","AFTER");
	}
	
	void autosave(){
		saveGameToDisc(1);
	}
	
	/// <summary>
	/// The number must be below 100, the length of progressChecked. The tips group counter is reset
	/// too.
	/// </summary>
	private void setProgress(string progressNum){
		progressChecked[int.Parse(progressNum)]=true;
		game_interface.Instance.tipsGroupCounter=0;
	}
	
	public void playSoundByID(string sound_id){
		GetComponent<soundManager>().playSoundByID(sound_id);
	}
	
	public void stopSoundByID(string sound_id){
		GetComponent<soundManager>().stopSoundByID(sound_id);
	}
	
	/// <summary>
	/// After the list intro, each non-empty task ID is spoken with the prefix S1E1_tasks_.
	/// </summary>
	void special_say_tasks(){
		textToVoice.GetComponent<TestVoice>().sayText("S1E1_list_task");
		for(int i=0;i<game_interface.Instance.tasks.Length;i++){
			if(game_interface.Instance.tasks[i]!=string.Empty &&game_interface.Instance.tasks[i]!=null){
				textToVoice.GetComponent<TestVoice>().sayText("S1E1_tasks_"+game_interface.Instance.tasks[i]);
			}
		}
	}
	
	/// <summary>
	/// Plays a state on a loaded scene object. Inventory objects first get the still controller
	/// from Resources. The Animator is enabled if it was off. tipsTime is reset even when the
	/// object is missing.
	/// </summary>
	private void change_object_state(string object_name,string condition){
		if(GameObject.Find(object_name)==null){
			Debug.Log(object_name+" not found on scene!");
		}
		GameObject localGo=GameObject.Find(object_name);
		if(localGo!=null){
			if(localGo.GetComponent<inventory_object>()!=null){
				// Position and scale are captured before the controller swap and written back
				// after it, so the swap leaves the transform where it was.
				Vector3 tmpPos=localGo.transform.position;
				Vector3 tmpScale=localGo.transform.localScale;
                RuntimeAnimatorController ac=(RuntimeAnimatorController)Resources.Load("animations/inventory_object_still");
				localGo.GetComponent<inventory_object>().anim.runtimeAnimatorController=ac;
				localGo.GetComponent<inventory_object>().anim.enabled=true;
				localGo.transform.position=tmpPos;
				localGo.transform.localScale=tmpScale;
			}
			if(!localGo.GetComponent<Animator>().enabled){
				localGo.GetComponent<Animator>().enabled=true;
			}
			localGo.GetComponent<Animator>().Play(condition);
		}
		tipsTime=0;
	}

	void Awake () {
		// Awake runs before Start, so Instance exists when Start and other objects use it.
		// DontDestroyOnLoad keeps this state across every LoadScene.
		Instance = this;
		DontDestroyOnLoad(this);
		SceneManager.sceneLoaded += sceneLoaded;
	}

	// a game scene has loaded: its kept state comes back, the music of a loaded game starts
	void sceneLoaded (Scene scene, LoadSceneMode mode) {
		if(scene.name=="main_menu"){return;}
		// Only scenes stored earlier are restored. Unknown names map to slot 99.
		if(sceneInited[getCurrentSceneNum(scene.name)]){loadSceneState(scene.name);}
		if(playMusicAfterLoad){startMusicAfterLoad();}
		game_interface.Instance.refreshResolution();
	}

	/// <summary>
	/// Scene name handed from the delayed CHANGE_SCENE and CHANGE_PREVIOUS_SCENE paths to
	/// changeSceneIngame.
	/// </summary>
	private string nextSceneToChange;
	
	void changeSceneIngame(){
		changeScene (nextSceneToChange);
	}
	
	/// <summary>
	/// Cancels pending WAIT callbacks so an AFTER from the old scene cannot fire in the new one. It
	/// then records previousScene, snapshots the outgoing scene, and loads the new one, with UI
	/// resets and 0.1-second follow-ups.
	/// </summary>
	public void changeScene(string newScene){
		
		Debug.Log("changing to:"+newScene);
		CancelInvoke("waitForAction");
		
		// The loading text shows only on Android and only when no cutscene flag is set.
		if(globalQuestVariables[CUT_SCENE_ENABLED]==0 && !game_interface.Instance.loadingText.activeSelf	&& Application.platform==RuntimePlatform.Android
		){
			game_interface.Instance.loadingText.transform.position=new Vector2(Camera.main.transform.position.x,Camera.main.transform.position.y);
			game_interface.Instance.showLoadingText();
		}
		
		game_interface.Instance.objectGoesToInterface=false;
		game_interface.Instance.onMouseName.transform.position=new Vector2(gameObject.transform.position.x,-100);
		game_interface.Instance.currentAction=string.Empty;
		
		if(currentScene!="menu_credits" && newScene!="menu_credits"){
			previousScene=currentScene;
		}
		
		if(currentScene!="mainmenu" && currentScene!="menu_credits"){
			// This must run before currentScene changes and before the load, because it reads the
			// live objects hierarchy, camera and character of the scene that is still present.
			saveSceneState(currentScene);
		}

		currentScene=newScene;
		globalCurrentSceneNum=getCurrentSceneNum(currentScene);
		
		SceneManager.LoadScene(currentScene);
		
		Cursor.SetCursor(game_interface.Instance.defaultCursor,Vector2.zero,CursorMode.Auto);
		Resources.UnloadUnusedAssets();	
		Invoke("hideLoadingText",0.1f);
		game_interface.Instance.isActionPerformed=false;
		game_interface.Instance.goingToExit=false;
		changingScene=false;
		Invoke("checkCameraAfterLoad",0.1f);
		
		game_interface.Instance.objectGoesToInterface=false;
		game_interface.Instance.skip_button.SetActive(false);
		if(game_interface.Instance.onMouseName!=null){
			game_interface.Instance.onMouseName.transform.position=new Vector2(gameObject.transform.position.x,-100);
		}
		
		if(specialMode){
			sayLocationName();
		}
	}
	
	/// <summary>
	/// Runs 0.1 seconds after changeScene, once the character may exist in the new scene.
	/// </summary>
	private void checkCameraAfterLoad(){
		if(character.Instance!=null){
			character.Instance.checkCamera();
		}
	}
	
	private void sayLocationName(){
		// A location is spoken only if textBase has a name for it.
		if(textBase.Instance.getTextByID("special_location_name_"+currentScene,30)=="not_found"){ return;}
		textToVoice.GetComponent<TestVoice>().sayText("special_location_name_"+currentScene);
	}
	
	private void hideLoadingText(){
		game_interface.Instance.loadingText.SetActive(false);
		game_interface.Instance.blackIn.SetActive(false);
	}
	
	/// <summary>
	/// The popup and the options save happen only the first time a number is given. The Steam call
	/// (when SteamObj is set) and the social call run every time.
	/// </summary>
	public void giveAchivement(int achNum){
        
        if(!coffeeCheck[achNum]){
            game_interface.Instance.showAchivement(achNum);
			coffeeCheck[achNum]=true;
			saveOptionsToDisc();
		}
		
		if(SteamObj!=null) {
			SteamObj.GetComponent<steamScript>().setAchivement(achNum);		
		}
		
		GetComponent<socialServices>().giveSocialAchivement(achNum);
	}
	
	/// <summary>
	/// Changes a scene's saved state without loading it. "lab%door=open" finds the slot named lab,
	/// then the first row for door, and stores StringToHash("open"), the same short-name hash that
	/// saveSceneState records and loadSceneState plays. Nothing happens if the scene has no slot or
	/// the object has no row.
	/// </summary>
	private void remoteChangeObject(string command){
		string[] parts=command.Split('%');
		string scene=parts[0];
		string[] parts2=parts[1].Split('=');
		string objectName=parts2[0];
		string objectAnimationHash=parts2[1];
		int sceneCounter=-1;
		for(int i=0;i<this.sceneCounter;i++){
			if(objectConditions[i,100,0]==scene){
				sceneCounter=i;
			}
		}
		if(sceneCounter==-1){
			Debug.Log("scene not inited yet!");
			return;
		}
		for(int i=0;i<(objectConditions.GetLength(1));i++){		
			if(objectConditions[sceneCounter,i,0]==objectName){
				Debug.Log("set savestate to: "+objectName);
				objectConditions[sceneCounter,i,1]=Animator.StringToHash(objectAnimationHash).ToString();
				break;
			}
		}
		
	}

	/// <summary>
	/// Returns the slot holding this scene name, 0 for null, or 99 when no slot has it.
	/// </summary>
	public int getCurrentSceneNum(string scene){
		if(scene==null){return 0;}
		int sceneCounter=-1;
		for(int i=0;i<this.sceneCounter;i++){
			if(objectConditions[i,100,0]==scene){
				sceneCounter=i;
			}
		}
		if(sceneCounter==-1){
			return 99;
		}
		return sceneCounter;
	}
	
	/// <summary>
	/// Reuses the scene's slot, or claims the first slot whose name cell is null. It then writes
	/// every active Animator under the "objects" object into rows from 0, in
	/// GetComponentsInChildren order, along with camera X and character position.
	/// </summary>
	public void saveSceneState(string scene){
		Debug.Log("=== SAVE ===");
		Debug.Log("scene name: "+scene);
		
		if(scene==null){return;}
		int sceneCounter=-1;
		for(int i=0;i<this.sceneCounter;i++){
			if(objectConditions[i,100,0]!=null){
				if(objectConditions[i,100,0]==scene){
					sceneCounter=i;
				}
			}
		}
		if(sceneCounter==-1){   
			for(int i=0;i<this.sceneCounter;i++){
				if(objectConditions[i,100,0]==null){
					sceneCounter=i;
					objectConditions[i,100,0]=scene;break;
				}
			}
		}
		
		sceneInited[sceneCounter]=true;
		currentCameraPositionsX[sceneCounter]=Camera.main.transform.position.x;
		
		
		// The Type overload of GetComponentsInChildren skips inactive children.
		Component[] comps= GameObject.Find("objects").GetComponentsInChildren(typeof(Animator));
		int counter=0;
		foreach(Component comp in comps){
			objectConditions[sceneCounter,counter,0]=comp.name;
			objectConditions[sceneCounter,counter,1]=comp.GetComponent<Animator> ().GetCurrentAnimatorStateInfo(0).shortNameHash.ToString();
			counter++;
		}
		
		if(character.Instance!=null){
			savedCharacterPosX [sceneCounter]=character.Instance.transform.position.x;
			savedCharacterPosY [sceneCounter]=character.Instance.transform.position.y;
		}
	}


	/// <summary>
	/// Each Animator under "objects" replays its saved hash on layer 0 from normalized time 0. An
	/// unsaved object with a scene_object component plays its initialState. The character, camera X
	/// and inventory parent are then set from the slot.
	/// </summary>
	public void loadSceneState(string scene){
		if(scene==null){return;}
		Debug.Log("=== LOAD ===");
		int sceneCounter=-1;
		for(int i=0;i<this.sceneCounter;i++){
			if(objectConditions[i,100,0]==scene){
				sceneCounter=i;
			}
		}
		if(sceneCounter==-1){return;}
		Component[] comps= GameObject.Find("objects").GetComponentsInChildren(typeof(Animator));
		foreach(Component comp in comps){
			bool isPlayed=false;
			for(int i=0;i<(objectConditions.GetLength(1));i++){		
				if(objectConditions[sceneCounter,i,0]==comp.name){
					comp.GetComponent<Animator> ().Play(int.Parse(objectConditions[sceneCounter,i,1]),0,0.00f);
					isPlayed=true;
					break;
				}
			}
			if(!isPlayed && comp.GetComponent<scene_object>()!=null){
				comp.GetComponent<Animator>().Play(comp.GetComponent<scene_object>().initialState);
			}
		}
		
		if(character.Instance!=null && savedCharacterPosX!=null){
			character.Instance.transform.position=new Vector3(savedCharacterPosX[sceneCounter],savedCharacterPosY[sceneCounter],character.Instance.transform.position.z);
			// The character's X scale is negated on every restore, which mirrors its facing.
			character.Instance.transform.localScale=new Vector3(-character.Instance.transform.localScale.x,character.Instance.transform.localScale.y,character.Instance.transform.localScale.z);
		}
		
		
		if(Camera.main.GetComponent<Animator> ()!=null){
			Camera.main.GetComponent<Animator> ().enabled=false;
		}
		
		Camera.main.transform.position=new Vector3 (currentCameraPositionsX[sceneCounter],Camera.main.transform.position.y,Camera.main.transform.position.z);
		
		// The inventory root follows the restored camera.
		game_interface.Instance.inventoryObject.transform.parent.transform.position=new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y,0);
		if(!game_interface.Instance.inventoryObject.activeSelf){
			game_interface.Instance.inventoryObject.SetActive(true);
		}
		
		game_interface.Instance.tips_button.SetActive(Instance.isTipsOn);
	}

	/// <summary>
	/// Slot 1 snapshots the current scene first, while other slots store the arrays as they are.
	/// The arrays are assigned by reference, so DATA shares them with the engine.
	/// </summary>
	public void saveGameToDisc(int slotNum){
		
		if(specialMode){
			textToVoice.GetComponent<TestVoice>().sayText("special_mode_mainmenu_is_saved");
		}
		
		if(DATA==null){DATA=new dataForSave();}
		Debug.Log("autosave");
		Debug.Log("current scene = "+currentScene);
		Debug.Log("previous scene = "+previousScene);
		if(slotNum==1){
			saveSceneState(currentScene);
		}
		DATA.currentDate=DateTime.Now.ToString();
		DATA.objectConditions=objectConditions;
		DATA.afterAction=afterAction;
		DATA.currentScene=currentScene;
		DATA.previousScene=previousScene;	
		DATA.characterPosX=characterPos.x;
		DATA.characterPosY=characterPos.y;
		DATA.characterPosZ=characterPos.z;
		DATA.sceneInited=sceneInited;
		DATA.globalQuestVariables=globalQuestVariables;
		DATA.globalCurrentSceneNum=globalCurrentSceneNum;
		DATA.currentInventoryOffset=game_interface.Instance.currentInventoryOffset;
		DATA.tasks=game_interface.Instance.tasks;
		DATA.gameTime=gameTime;
		
		DATA.progressChecked=	progressChecked;
		DATA.specialMode=specialMode;
		DATA.currentCameraPositionsX=currentCameraPositionsX;
		DATA.savedCharacterPosX=savedCharacterPosX;
		DATA.savedCharacterPosY=savedCharacterPosY;
        DATA.currentMusic=currentMusic;
		
		// Inventory is stored as sceneObjectName strings at the same indexes. Empty places stay
		// null.
		string [] localCurInv=new string [100];
		for(int i=0;i<game_interface.Instance.inventory.Length;i++){
			if(game_interface.Instance.inventory[i]!=null){
				localCurInv[i]=game_interface.Instance.inventory[i].GetComponent<inventory_object>().sceneObjectName;
			}
		}
		DATA.currentInventory=localCurInv;
		
		saveLoad.Save(DATA,slotNum);
		return;
	}
	
	
	public bool checkIfSaveisValid(int slotNum){
		// Replaces DATA with the loaded record whether or not it is then used.
		DATA=saveLoad.Load(slotNum);
		if(DATA==null){return false;}
		return true;
	}
	
	/// <summary>
	/// Restores the fields, refuses unpurchased episodes on Android, and changes scene: to
	/// currentScene for slot 1, previousScene otherwise. It then reparses logic and text and
	/// rebuilds the inventory. The load finishes on a later frame, so playMusicAfterLoad set at the
	/// end is still seen by sceneLoaded.
	/// </summary>
	public void loadGameFromDisc(int slotNum){
		
		DATA=saveLoad.Load(slotNum);
		if(DATA==null){Debug.Log("empty file");return;}
		
		gameLaunched=true;
		objectConditions=DATA.objectConditions;
		afterAction=DATA.afterAction;
		currentScene=DATA.currentScene;
		previousScene=DATA.previousScene;
		characterPos=new Vector3(DATA.characterPosX,DATA.characterPosY,DATA.characterPosZ);
		sceneInited=DATA.sceneInited;
		globalQuestVariables=DATA.globalQuestVariables;
		globalCurrentSceneNum=DATA.globalCurrentSceneNum;
		gameTime=DATA.gameTime;
		
		//сейфовые данные
		progressChecked=DATA.progressChecked;
		specialMode=DATA.specialMode;
		currentCameraPositionsX=DATA.currentCameraPositionsX;
		savedCharacterPosX=DATA.savedCharacterPosX;
		savedCharacterPosY=DATA.savedCharacterPosY;
        currentMusic=DATA.currentMusic;
		
		// The episode number below 6 indexes epsD. A zero entry sends the player back to main_menu
		// with gameLaunched false.
		if(globalQuestVariables[CURRENT_EPISODE]<6 && Instance.epsD[globalQuestVariables[CURRENT_EPISODE]]==0 &&	Application.platform==RuntimePlatform.Android){
			game_interface.Instance.showMessage("Episode not purchased.\n Please purchase or restore");
			gameLaunched=false;currentScene="main_menu";
			return;
		}
		
			if(slotNum==1){
				changeScene(currentScene);
			}else{
				changeScene(previousScene);
			}
		// Parsing happens after changeScene returns but before the new scene finishes loading, so
		// the rules are ready for its first actions.
		parseLogic(globalQuestVariables[CURRENT_EPISODE]);
		textBase.Instance.parseAdditionalText(globalQuestVariables[CURRENT_EPISODE]);
		
		game_interface.Instance.removeAllObjects();
		game_interface.Instance.restoreInventoryScale();
		game_interface.Instance.currentInventoryOffset=DATA.currentInventoryOffset;
		game_interface.Instance.restoreAllInventoryObjects(DATA.currentInventory);
		game_interface.Instance.tasks=DATA.tasks;
		GetComponent<soundManager>().serviceStopAllMusic();
		playMusicAfterLoad=true;
	}
	
	public void startMusicAfterLoad(){
		GetComponent<soundManager>().playMusicByID(currentMusic);
		playMusicAfterLoad=false;
	}
	
	public void pauseMusic(bool resume){
		 GetComponent<soundManager>().pauseMusic(resume);
	}
	
	/// <summary>
	/// The social flags travel inside coffeeCheck at entries 110 and 111.
	/// </summary>
	public void saveOptionsToDisc(){
		if(DATA_OPTIONS==null){DATA_OPTIONS=new dataForOptions();}
		
		coffeeCheck[110]=isSocialOn;
		coffeeCheck[111]=notSocialFirstTime;
		 
		DATA_OPTIONS.coffeeCheck=coffeeCheck;	
		DATA_OPTIONS.musicOn=isMusicOn;
		DATA_OPTIONS.tipsOn=isTipsOn;
		DATA_OPTIONS.speechOn=isVoiceOn;
		DATA_OPTIONS.selectedLanguage=game_interface.Instance.selectedLanguage;
		
		
		saveLoad.SaveOptions(DATA_OPTIONS);	
	}
	
	public void loadOptionsFromDisc(){
		DATA_OPTIONS=saveLoad.LoadOptions();
		if(DATA_OPTIONS==null){Debug.Log("empty options");return;}
		// Any exception while copying, for example a stored array with fewer than 112 entries at
		// the reads of 110 and 111, resets coffeeCheck to 120 false entries and drops the loaded
		// options.
		try{
            coffeeCheck=DATA_OPTIONS.coffeeCheck;

		    game_interface.Instance.selectedLanguage=DATA_OPTIONS.selectedLanguage;
		
		    isMusicOn=DATA_OPTIONS.musicOn;
		    isTipsOn=DATA_OPTIONS.tipsOn;
		   isVoiceOn=DATA_OPTIONS.speechOn;
            
            isSocialOn=coffeeCheck[110];
			notSocialFirstTime=coffeeCheck[111];
		}catch{
			coffeeCheck=new bool[120];
			DATA_OPTIONS=null;Debug.Log("empty options");return;
			
		}
		
        // A stored null language falls back to the default.
        if(DATA_OPTIONS.selectedLanguage==null) { game_interface.Instance.setDefaultLanguage();}
	}
}
