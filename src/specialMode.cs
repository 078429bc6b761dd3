/*
 * Gives the game a keyboard-and-speech control mode. Once it is switched on, the arrow keys,
 * Enter, Space, J, F, Escape and Backspace move through main-menu entries, scene objects and
 * inventory slots, and each step is spoken through the TestVoice component on
 * engine.Instance.textToVoice. Update reads the keys. It sends them to checkSpecialMainMenuSelect
 * and checkSpecialMainMenuEnter while engine.Instance.currentScene is "main_menu", and to
 * checkedSpecialSceneControl otherwise. The two menu methods share specialMenuCounter and
 * specialCurrentMenuItem, so a selection has to be made before Enter can act on it. In scenes,
 * cursors into game_interface's active-object and inventory arrays, plus a flag for which one has
 * focus, carry state between key presses.
 */
using UnityEngine;
public class specialMode : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so other scripts reach the component through this field instead of
	/// holding a reference.
	/// </summary>
	public static specialMode Instance;
	/// <summary>
	/// Index into the array from game_interface.getCurrentActiveObjects. Moving right wraps it to 0
	/// at the first null entry, and moving left past 0 wraps it to the last non-null entry.
	/// </summary>
	public int currentSpecialSceneItem;
	/// <summary>
	/// Index into game_interface.Instance.inventory, wrapped the same way as the scene cursor.
	/// </summary>
	public int currentSpecialInventoryItem;
	/// <summary>
	/// Counts Space presses on the main menu while the mode is off and no game has been launched.
	/// Presses one and two only count, and the third (counter 3 &gt; 2) turns the mode on.
	/// </summary>
	private int specialStartCounter;
	/// <summary>
	/// Text key of the highlighted menu entry. While it is empty, Enter announces the current
	/// screen instead of acting.
	/// </summary>
	private string specialCurrentMenuItem=string.Empty;
	/// <summary>
	/// True while left, right, Space, Enter and Up work on inventory slots rather than scene
	/// objects. J toggles it, and picking an item with Up clears it.
	/// </summary>
	private bool specialAtTheInventory;
	/// <summary>
	/// One-based position inside the current menu screen. Each screen wraps it into its own range,
	/// and Enter resets it to 1.
	/// </summary>
	private int specialMenuCounter=1;
	/// <summary>
	/// Makes the very first menu selection land on the start entry, whichever arrow was pressed.
	/// </summary>
	private bool specialFirstEnter=true;
	public string russianTest;
	public AudioSource ASBarton;
	public AudioSource ASDefault;
	public AudioSource ASComputer;
	/// <summary>
	/// Raised and lowered by 0.2 with the plus and minus keys and kept within 0.2 to 3. This class
	/// only changes the value.
	/// </summary>
	public float speechSpeed=2;
	// Use this for initialization
	void Start () {
	}
	/// <summary>
	/// Runs after left or right has already changed specialMenuCounter. It wraps the counter into
	/// the active screen's range, maps it to an entry key and speaks that key. Example: on
	/// main_screen with the counter at 5, right makes it 6, which wraps to 1, the continue entry.
	/// </summary>
	void checkSpecialMainMenuSelect (){
		string currentScreen=GameObject.Find ("scene_mainmenu").GetComponent<mainmenu>().currentScreen;
		if (currentScreen=="main_screen"){
		if (specialMenuCounter>5) specialMenuCounter=1;
		if (specialMenuCounter<1) specialMenuCounter=5;
			if (specialMenuCounter==1) specialCurrentMenuItem="special_mode_mainmenu_continue";
			if (specialMenuCounter==2) specialCurrentMenuItem="special_mode_mainmenu_start";
			if (specialMenuCounter==3) specialCurrentMenuItem="special_mode_mainmenu_save_load";
			if (specialMenuCounter==4) specialCurrentMenuItem="special_mode_mainmenu_about";
			if (specialMenuCounter==5) specialCurrentMenuItem="special_mode_mainmenu_exit";
		}
		if (currentScreen=="save_load"){
		if (specialMenuCounter>2) specialMenuCounter=1;
		if (specialMenuCounter<1) specialMenuCounter=2;
			// Before a game is launched the counter is held at 2, so only the load entry can be
			// chosen on this screen.
			if (!engine.Instance.gameLaunched) specialMenuCounter=2;
			if (specialMenuCounter==1) specialCurrentMenuItem="special_mode_mainmenu_save";
			if (specialMenuCounter==2) specialCurrentMenuItem="special_mode_mainmenu_load";
		}
		if (currentScreen=="save"){
			// While saving, the range is 2 to 4 so the autosave entry (1) is skipped. Example: at
			// 4, right gives 5, which wraps to 2. When loading, the range is 1 to 4.
			if (GameObject.Find ("scene_mainmenu").GetComponent<mainmenu>().saving){
				if (specialMenuCounter>4) specialMenuCounter=2;
				if (specialMenuCounter<2) specialMenuCounter=4;
			} else {
				if (specialMenuCounter>4) specialMenuCounter=1;
				if (specialMenuCounter<1) specialMenuCounter=4;
			}
			if (specialMenuCounter==1) specialCurrentMenuItem="special_mode_save_auto";
			if (specialMenuCounter==2) specialCurrentMenuItem="special_mode_save_slot1";
			if (specialMenuCounter==3) specialCurrentMenuItem="special_mode_save_slot2";
			if (specialMenuCounter==4) specialCurrentMenuItem="special_mode_save_slot3";
		}
		if (currentScreen=="exit_confirm_screen"){
			if (specialMenuCounter>2) specialMenuCounter=1;
			if (specialMenuCounter<1) specialMenuCounter=2;
			if (specialMenuCounter==1) specialCurrentMenuItem="special_mode_exit_confirmation_yes";
			if (specialMenuCounter==2) specialCurrentMenuItem="special_mode_exit_confirmation_no";
		}
		if (currentScreen=="save_overwrite_confirm_screen"){
			if (specialMenuCounter>2) specialMenuCounter=1;
			if (specialMenuCounter<1) specialMenuCounter=2;
			if (specialMenuCounter==1) specialCurrentMenuItem="special_mode_save_overwrite_confirmation_yes";
			if (specialMenuCounter==2) specialCurrentMenuItem="special_mode_save_overwrite_confirmation_no";
		}
		// The first call ignores the screen's own result and sets counter 2 and the start entry,
		// so the next right press moves to 3.
		if (specialFirstEnter){
			specialFirstEnter=false;
			specialMenuCounter=2;
			specialCurrentMenuItem="special_mode_mainmenu_start";
			
			
		}
		Debug.Log (specialCurrentMenuItem);
		engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(specialCurrentMenuItem);
		if (currentScreen=="save"){
			// On the save screen, adds a spoken line made of the entry text, the date label and
			// the TextMesh text of the GameObject named main_menu_save_slot plus the counter, so a
			// slot object must exist for each counter value from the range above.
			string currentSaveText=textBase.Instance.getTextByID(specialCurrentMenuItem,30)+textBase.Instance.getTextByID("special_mode_save_date",30)+GameObject.Find("main_menu_save_slot"+specialMenuCounter).GetComponent<TextMesh>().text;
			engine.Instance.textToVoice.GetComponent<TestVoice>().directSay(currentSaveText);
		}
	}
	/// <summary>
	/// Ends a speech turn. Update answers navigation keys with an error sound while
	/// specialIsSpeaking is set, and this method clears that flag. When an overlapping phrase was
	/// flagged and no afterAction is waiting, it plays the double cue and advances the subtitles;
	/// otherwise it plays the single cue.
	/// </summary>
	public void over_special_dialog (){
		engine.Instance.specialIsSpeaking=false;
		if (engine.Instance.specialIsSpeakingOver && engine.Instance.afterAction==string.Empty){
			engine.Instance.playSoundByID("special_over_double");
			game_interface.Instance.checkSubtitlesNextPhrase();
		} else engine.Instance.playSoundByID("special_over");
		engine.Instance.specialIsSpeakingOver=false;
		
	}
	/// <summary>
	/// Acts on the entry chosen by checkSpecialMainMenuSelect. The counter is reset first so the
	/// next screen starts at its first entry. The selection is cleared at the end, so pressing
	/// Enter again without moving announces the screen name.
	/// </summary>
	void checkSpecialMainMenuEnter (){
		string currentScreen=GameObject.Find ("scene_mainmenu").GetComponent<mainmenu>().currentScreen;
		specialMenuCounter=1;
		if (specialCurrentMenuItem==string.Empty) sayCurrentScreenName(currentScreen);
		if (specialCurrentMenuItem=="special_mode_mainmenu_start") if (GameObject.Find ("scene_mainmenu")!=null) GameObject.Find ("scene_mainmenu").GetComponent<mainmenu>().pressMenuButton("main_menu_start_episode1",0);
		if (specialCurrentMenuItem=="special_mode_mainmenu_continue"){
			// The early return keeps the selection, so another Enter repeats the not-launched
			// message.
			if (!engine.Instance.gameLaunched) {
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_mode_mainmenu_continue_notlaunched");
				return;
			} else {
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_mode_returned_to_game");
				if (GameObject.Find ("scene_mainmenu")!=null) GameObject.Find ("scene_mainmenu").GetComponent<mainmenu>().pressMenuButton("button_continue_game",0);
			}
		}
		if (specialCurrentMenuItem=="special_mode_mainmenu_save_load") makeActive("save_load");
		if (specialCurrentMenuItem=="special_mode_mainmenu_settings") makeActive("options");
		if (specialCurrentMenuItem=="special_mode_mainmenu_save"){
			// With no game launched, the save entry opens the load screen instead.
			if (engine.Instance.gameLaunched) makeActive("save");
			if (!engine.Instance.gameLaunched) makeActive("load");
		}
		if (specialCurrentMenuItem=="special_mode_mainmenu_load") makeActive("load");
		// Slot entries pass slot numbers 2 to 4, the same counter values that selected them on the
		// save screen.
		if (specialCurrentMenuItem=="special_mode_save_slot1") makeActive("save_slot",2);
		if (specialCurrentMenuItem=="special_mode_save_slot2") makeActive("save_slot",3);
		if (specialCurrentMenuItem=="special_mode_save_slot3") makeActive("save_slot",4);
		if (specialCurrentMenuItem=="special_mode_mainmenu_about") engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("main_menu_about_info");
		if (specialCurrentMenuItem=="special_mode_mainmenu_exit") makeActive("close");
		if (specialCurrentMenuItem=="special_mode_exit_confirmation_yes") makeActive("options_confirm_exit_yes");
		if (specialCurrentMenuItem=="special_mode_exit_confirmation_no") makeActive("options_confirm_exit_no");
		if (specialCurrentMenuItem=="special_mode_save_overwrite_confirmation_yes") makeActive("options_confirm_save_overwrite_yes");
		if (specialCurrentMenuItem=="special_mode_save_overwrite_confirmation_no") makeActive("options_confirm_save_overwrite_no");
		specialCurrentMenuItem=string.Empty;
	}
	/// <summary>
	/// On the save screen the mainmenu saving flag picks the spoken suffix. Example: screen "save"
	/// with saving false speaks "special_mode_mainmenu_load".
	/// </summary>
	public void sayCurrentScreenName (string screen){
		if (screen=="save"){
			if (GameObject.Find ("scene_mainmenu").GetComponent<mainmenu>().saving){
				screen="save";
			} else {
				screen="load";
			}
		}
		engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_mode_you_are_in");
		engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_mode_mainmenu_"+screen);
	}
	/// <summary>
	/// Presses the menu button named "button_" plus the given name and forwards slotNum. Non-slot
	/// buttons use the default 0. After a slot press while loading rather than saving, it also
	/// announces that the game was loaded.
	/// </summary>
	void makeActive(string button,int slotNum=0){
		Debug.Log (button);
		if (GameObject.Find ("scene_mainmenu")!=null) GameObject.Find ("scene_mainmenu").GetComponent<mainmenu>().pressMenuButton("button_"+button,slotNum);
		if (button=="save_slot"){
			if (!GameObject.Find ("scene_mainmenu").GetComponent<mainmenu>().saving){
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_mode_game_is_loaded");
			}
		}
	}
	/// <summary>
	/// Handles one in-scene key, named by buttonType. Both cursors are indexes, so the array is
	/// fetched again on every call and the index refers to its current order.
	/// </summary>
	void checkedSpecialSceneControl(string buttonType){
		// While subtitles are shown, any key only moves them to the next phrase.
		if (game_interface.Instance.textOnScreen){
			game_interface.Instance.checkSubtitlesNextPhrase();
			return;
		}
		if (game_interface.Instance.isActionPerformed || game_interface.Instance.textOnScreen || game_interface.Instance.mouseScriptBlocked) return;
		
		// J switches focus between scene and inventory and announces the new side. The cursors
		// themselves are kept.
		if (buttonType=="inventory"){
			if (!specialAtTheInventory){
				specialAtTheInventory=true;
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_at_the_inventory");
			} else {
				specialAtTheInventory=false;
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_from_the_inventory");
			}
			return;
		}
		GameObject [] currentSceneItems=game_interface.Instance.getCurrentActiveObjects();
		if (buttonType=="right"){
			if (!specialAtTheInventory){
				currentSpecialSceneItem++;
				// The active-object array is expected to end its used part with a null. Example:
				// for [door, lamp, null] with the cursor at 1, right makes it 2, which is null, so
				// the cursor wraps to 0.
				if (currentSceneItems[currentSpecialSceneItem]==null) currentSpecialSceneItem=0;
				// Scene objects are announced by their sceneObjectName. Location changers are
				// announced by the key "special_" plus their GameObject name.
				if (currentSceneItems[currentSpecialSceneItem].GetComponent<scene_object>()!=null) 	engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(currentSceneItems[currentSpecialSceneItem].GetComponent<scene_object>().sceneObjectName);
				if (currentSceneItems[currentSpecialSceneItem].GetComponent<changeLocationObject>()!=null) 	engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_"+currentSceneItems[currentSpecialSceneItem].name);
			} else {
				currentSpecialInventoryItem++;
				// If slot 0 is also empty after wrapping, the inventory is announced as empty.
				if (game_interface.Instance.inventory[currentSpecialInventoryItem]==null) currentSpecialInventoryItem=0;
				Debug.Log(currentSpecialInventoryItem);
				Debug.Log(game_interface.Instance.inventory[currentSpecialInventoryItem]);
				if (game_interface.Instance.inventory[currentSpecialInventoryItem]==null) { engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_empty");
				} else engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(game_interface.Instance.inventory[currentSpecialInventoryItem].GetComponent<inventory_object>().sceneObjectName);
			}
		}	
		if (buttonType=="left") {
			if (!specialAtTheInventory){
				currentSpecialSceneItem--;
				// Example: for [door, lamp, null] with the cursor at 0, left gives -1, and the
				// backward scan sets the cursor to 1.
				if (currentSpecialSceneItem<0) {
					for (int i=currentSceneItems.Length-1;i>-1;i--){
						if (currentSceneItems[i]!=null){
							currentSpecialSceneItem=i;
							break;
						}
					}
				}
				Debug.Log (currentSpecialSceneItem);
				if (currentSceneItems[currentSpecialSceneItem].GetComponent<scene_object>()!=null) 	engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(currentSceneItems[currentSpecialSceneItem].GetComponent<scene_object>().sceneObjectName);
				if (currentSceneItems[currentSpecialSceneItem].GetComponent<changeLocationObject>()!=null) 	engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_"+currentSceneItems[currentSpecialSceneItem].name);
			} else {
				currentSpecialInventoryItem--;
				if (currentSpecialInventoryItem<0){ 
					for (int i=game_interface.Instance.inventory.Length-1;i>-1;i--){
						if (game_interface.Instance.inventory[i]!=null){
							currentSpecialInventoryItem=i;
							break;
						}
					}
				}
				Debug.Log (currentSpecialInventoryItem);
				// If every inventory slot is null, the scan leaves the cursor at -1. It is put
				// back at 0 and the inventory is reported as empty.
				if (currentSpecialInventoryItem<0) {currentSpecialInventoryItem=0; engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_empty"); return;}
					if (game_interface.Instance.inventory[currentSpecialInventoryItem]==null) { engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_empty");} else engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(game_interface.Instance.inventory[currentSpecialInventoryItem].GetComponent<inventory_object>().sceneObjectName);
			}
		}
		// An empty focused slot cannot be looked at, used or selected.
		if (specialAtTheInventory && game_interface.Instance.inventory[currentSpecialInventoryItem]==null && (buttonType=="space" || buttonType=="enter" || buttonType=="up")){ engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_empty"); return; }
		if (buttonType=="space"){
				if (!specialAtTheInventory){
					// currentObject must be set before hideActionInterface("LOOK") so the look
					// action applies to the focused object.
					game_interface.Instance.currentObject=currentSceneItems[currentSpecialSceneItem];
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_look_common");
					if (currentSceneItems[currentSpecialSceneItem].GetComponent<scene_object>()!=null) 	engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(currentSceneItems[currentSpecialSceneItem].GetComponent<scene_object>().sceneObjectName);
					
				} else {
					game_interface.Instance.currentObject=game_interface.Instance.inventory[currentSpecialInventoryItem];
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_look_common");
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(game_interface.Instance.inventory[currentSpecialInventoryItem].GetComponent<inventory_object>().sceneObjectName);
				}
				game_interface.Instance.hideActionInterface("LOOK");
			
		}  
		if (buttonType=="enter"){
			// Without a held inventory item, Enter uses the focused object. Location changers go
			// through interface_button_clicked and scene objects through the USE action.
			if (!game_interface.Instance.inventoryObjectSelected){
				if (!specialAtTheInventory){
					game_interface.Instance.currentObject=currentSceneItems[currentSpecialSceneItem];
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_use_common");
					if (currentSceneItems[currentSpecialSceneItem].GetComponent<changeLocationObject>()!=null){
						engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_"+currentSceneItems[currentSpecialSceneItem].name);
						game_interface.Instance.interface_button_clicked(currentSceneItems[currentSpecialSceneItem]);
					}
					if (currentSceneItems[currentSpecialSceneItem].GetComponent<scene_object>()!=null){
						engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(currentSceneItems[currentSpecialSceneItem].GetComponent<scene_object>().sceneObjectName);
						game_interface.Instance.hideActionInterface("USE");
					}
				} else {
					game_interface.Instance.currentObject=game_interface.Instance.inventory[currentSpecialInventoryItem];
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_use_common");
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(game_interface.Instance.inventory[currentSpecialInventoryItem].GetComponent<inventory_object>().sceneObjectName);
					game_interface.Instance.hideActionInterface("USE");
				}
			} else {
				// Only inside the inventory: applying the held item to itself is refused before
				// any phrase is spoken.
				if (specialAtTheInventory)
				if (game_interface.Instance.currentInventoryActiveObject==game_interface.Instance.inventory[currentSpecialInventoryItem]){
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_same_item");
					return;
				}
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_item_apply_01");
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(game_interface.Instance.currentInventoryActiveObject.GetComponent<inventory_object>().sceneObjectName);
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_item_apply_02");
				if (!specialAtTheInventory){
					// On the scene side, location changers take no held item. The apply phrases
					// have already been spoken at this point, and nothing is clicked.
					if (currentSceneItems[currentSpecialSceneItem].GetComponent<changeLocationObject>()!=null) return;
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(currentSceneItems[currentSpecialSceneItem].GetComponent<scene_object>().sceneObjectName);
					game_interface.Instance.scene_object_clicked(currentSceneItems[currentSpecialSceneItem]);
				} else {
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(game_interface.Instance.inventory[currentSpecialInventoryItem].GetComponent<inventory_object>().sceneObjectName);
					game_interface.Instance.inventory_object_clicked(game_interface.Instance.inventory[currentSpecialInventoryItem],false);
				}
			}
		} else	if (buttonType=="up"){
			// Up in a scene gives advice only. In the inventory it picks the focused item, calls
			// inventory_object_clicked, and returns focus to the scene so the item can then be
			// applied there with Enter or Down.
			if (!specialAtTheInventory){
				if (!game_interface.Instance.inventoryObjectSelected){
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_advice");
				} else {
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_up_vs_down");
				}
			} else {
				if (game_interface.Instance.inventoryObjectSelected){
					// Clears any earlier selection before inventory_object_clicked runs for the
					// new item.
					game_interface.Instance.inventoryObjectSelected=false;
				}
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_item_selected_01");
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(game_interface.Instance.inventory[currentSpecialInventoryItem].GetComponent<inventory_object>().sceneObjectName);
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_item_selected_02");
				game_interface.Instance.inventory_object_clicked(game_interface.Instance.inventory[currentSpecialInventoryItem],false);
				specialAtTheInventory=false;
			}
		} else	if (buttonType=="down"){
			// Down applies the held item the same way as Enter does with an item held. With no
			// item held it speaks a hint instead.
			if (!game_interface.Instance.inventoryObjectSelected){
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_advice_select_item");
			} else {
				if (specialAtTheInventory && game_interface.Instance.currentInventoryActiveObject==game_interface.Instance.inventory[currentSpecialInventoryItem]){
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_same_item");
					return;
				}
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_item_apply_01");
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(game_interface.Instance.currentInventoryActiveObject.GetComponent<inventory_object>().sceneObjectName);
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_item_apply_02");
				if (!specialAtTheInventory){
					
					if (currentSceneItems[currentSpecialSceneItem].GetComponent<changeLocationObject>()!=null) return;
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(currentSceneItems[currentSpecialSceneItem].GetComponent<scene_object>().sceneObjectName);
					game_interface.Instance.scene_object_clicked(currentSceneItems[currentSpecialSceneItem]);
				} else {
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(game_interface.Instance.inventory[currentSpecialInventoryItem].GetComponent<inventory_object>().sceneObjectName);
					game_interface.Instance.inventory_object_clicked(game_interface.Instance.inventory[currentSpecialInventoryItem],false);
				}
			}
		} else	if (buttonType=="escape"){
			// Escape first drops a held item. Only when none is held does it press the pause
			// button, if one exists.
			if (game_interface.Instance.inventoryObjectSelected){
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_inventory_cancel_selection");
				game_interface.Instance.hideInventoryObjectSelection();
			} else {
				if (GameObject.Find ("pause_button")!=null) {
					game_interface.Instance.interface_button_clicked(GameObject.Find ("pause_button"));
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_mode_return_to_main_menu");
				}
			}
			// In the ending scene, Escape also goes back to the main menu with its music. This
			// runs after the branch above.
			if (engine.Instance.currentScene=="S1E1_ending"){
				engine.Instance.playSoundByID("button");
				engine.Instance.changeScene("main_menu");
				engine.Instance.rootObj.GetComponent<soundManager>().playMusicByID("track");
				engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_mode_return_to_main_menu");
				
			}
			
		}
	}
	// Update is called once per frame
	void Update () {
		// In special mode, while speech is playing, these keys get an error sound, and the return
		// ends this frame's Update before any other key is read. Escape and Backspace are not in
		// the list.
		if ((Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown("left") || Input.GetKeyDown("right") || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown("enter") || Input.GetKeyDown(KeyCode.J) || Input.GetKeyDown("up") || Input.GetKeyDown("down") || Input.GetKeyDown(KeyCode.F)) && engine.Instance.specialMode) {
			if (engine.Instance.specialIsSpeaking){
				engine.Instance.playSoundByID("special_error");
				return;
			}
		} 
		// Left Control cuts the current speech, moves TestVoice to its next queued text and, if
		// subtitles are shown, advances them. This does not require special mode.
		if (Input.GetKeyDown(KeyCode.LeftControl) && engine.Instance.specialIsSpeaking){
			Crosstales.RTVoice.Speaker.Silence();
			engine.Instance.textToVoice.GetComponent<TestVoice>().checkNextTextInLine();

			if (game_interface.Instance.textOnScreen){
				game_interface.Instance.checkSubtitlesNextPhrase();
				return;
			}
		}
		// Example: from the starting 2, five presses reach 3, and further presses stay at 3.
		if (Input.GetKeyDown(KeyCode.Plus) || Input.GetKeyDown(KeyCode.KeypadPlus)) {speechSpeed+=0.2f; if (speechSpeed>3) speechSpeed=3; Debug.Log ("Speech speed: "+speechSpeed);}
		if (Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.KeypadMinus)) {speechSpeed-=0.2f; if (speechSpeed<0.2f) speechSpeed=0.2f; Debug.Log ("Speech speed: "+speechSpeed);}
		// In a scene, Space acts only in special mode. On the main menu it counts toward turning
		// the mode on, but only before any game has been launched.
		if (Input.GetKeyDown("space")){
			if (engine.Instance.currentScene!="main_menu"){
				if (engine.Instance.specialMode){
					checkedSpecialSceneControl("space");
				}
			} else if (!engine.Instance.specialMode && !engine.Instance.gameLaunched){
				specialStartCounter++;
				if (specialStartCounter>2){
					
					engine.Instance.specialMode=true;
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_mode_activated");
					// Switches the menu to main_screen so navigation starts on the five-entry
					// screen.
					if (GameObject.Find ("scene_mainmenu")!=null) GameObject.Find ("scene_mainmenu").GetComponent<mainmenu>().makeActive("main_screen");
				}
			}
		}
		
		// Every key below here works only once the mode is on.
		if (engine.Instance.specialMode){
			if (Input.GetKeyDown("left")){
				if (engine.Instance.currentScene=="main_menu"){
					// The counter changes first, and checkSpecialMainMenuSelect then wraps it and
					// speaks the entry.
					specialMenuCounter--;
					checkSpecialMainMenuSelect (); 
				} else {
					checkedSpecialSceneControl("left");
				}
			}
			if (Input.GetKeyDown("up")) if (engine.Instance.currentScene!="main_menu") checkedSpecialSceneControl("up");
			if (Input.GetKeyDown("down")) if (engine.Instance.currentScene!="main_menu") checkedSpecialSceneControl("down");
			if (Input.GetKeyDown("escape")){ 
				if (engine.Instance.currentScene!="main_menu") checkedSpecialSceneControl("escape");
				// In the menu, Escape presses the close button and clears the selection, so the
				// next Enter announces the screen.
				if (engine.Instance.currentScene=="main_menu"){
					makeActive ("close");
					specialCurrentMenuItem=string.Empty;
				}
			
			}
			if (Input.GetKeyDown(KeyCode.Backspace)){
				if (engine.Instance.currentScene=="main_menu") return;
				// Backspace clicks the first child of the tips button, outside the menu only.
				game_interface.Instance.interface_button_clicked(game_interface.Instance.tips_button.transform.GetChild(0).gameObject);
			}
			if (Input.GetKeyDown("right")){
				if (engine.Instance.currentScene=="main_menu"){
					specialMenuCounter++;
					checkSpecialMainMenuSelect (); 
				} else {
					checkedSpecialSceneControl("right");
				}
			}
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown("enter")){
				if (engine.Instance.currentScene=="main_menu"){
					checkSpecialMainMenuEnter ();
				} else {
					checkedSpecialSceneControl("enter");
				}
			}
			if (Input.GetKeyDown(KeyCode.F)){
				// In the menu, F does the same as Enter. In a scene it speaks the help text.
				if (engine.Instance.currentScene=="main_menu"){
					checkSpecialMainMenuEnter();
				} else {
					engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_mode_ingame_help");
				}
			}
			// J toggles inventory focus and is ignored in the menu.
			if (Input.GetKeyDown(KeyCode.J)){
				if (engine.Instance.currentScene=="main_menu") return;
				checkedSpecialSceneControl("inventory");
			}
		}
		
	}
	/// <summary>
	/// Unity runs Awake before Start, so Instance is already set when other scripts' Start methods
	/// run.
	/// </summary>
	void Awake () {
		Instance = this;
	}
}
