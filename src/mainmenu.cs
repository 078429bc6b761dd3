/*
 * Drives the main menu by button name. buttonHandler passes any click under scene_mainmenu to
 * pressMenuButton, which plays the button sound and tests the name against every case in turn. It
 * switches screens through makeActive or calls engine for new games, saves, loads and options. The
 * saving flag, set when the slot screen opens, decides whether a slot click saves or loads, and
 * slotToSave keeps the chosen slot across the overwrite confirmation.
 */
using UnityEngine;

// the main menu: its screens are children of scene_mainmenu, one shown at a time; its buttons come here by name
public class mainmenu : MonoBehaviour {
	public string currentScreen;
	public bool saving;
	private int slotToSave;
	/// <summary>
	/// Each name must be a child of this object, because makeActive looks every one up with
	/// transform.Find.
	/// </summary>
	private string[] screens = {"main_screen", "save_load", "save", "options", "exit_confirm_screen", "save_overwrite_confirm_screen"};

	void Start () {
		refreshEps();
		refreshOptions();
		game_interface.Instance.reloadLanguage();
	}

	// each episode's button shows bought, or its price
	public void refreshEps () {
		// Only episodes 1 and 2 get a price line, read from the first child of each start button.
		for (int i = 1; i < 3; i++) {
			TextMesh price = transform.Find("main_screen").Find("main_menu_start_episode"+i).GetChild(0).GetComponent<TextMesh>();
			price.text = engine.Instance.epsD[i] == 1 ? textBase.Instance.getTextByID("main_menu_episode_bought") : engine.Instance.GetComponent<eps>().getEpisodePrice(i);
		}
	}

	// each option's button shows its mark when it is on
	public void refreshOptions () {
		showOption("option_music", engine.Instance.isMusicOn);
		showOption("option_tips", engine.Instance.isTipsOn);
		showOption("option_speech", engine.Instance.isVoiceOn);
		showOption("option_lang_en", game_interface.Instance.selectedLanguage == "EN");
		showOption("option_lang_ru", game_interface.Instance.selectedLanguage == "RU");
		showOption("option_google_play", engine.Instance.isSocialOn);
	}

	void showOption (string button, bool on) {
		transform.Find("options").Find(button).GetChild(0).gameObject.SetActive(on);
	}

	// each slot shows its save's date, or that it is empty
	void refreshSlots () {
		for (int i = 1; i < 5; i++) {
			// The date is read from engine.DATA right after checkIfSaveisValid(i), so the order of
			// these two calls matters.
			GameObject.Find("main_menu_save_slot"+i).GetComponent<TextMesh>().text = engine.Instance.checkIfSaveisValid(i) ? engine.Instance.DATA.currentDate : textBase.Instance.getTextByID("main_menu_save_slot_empty");
		}
	}

	public void pressMenuButton (string buttonName, int slotNum) {
		engine e = engine.Instance;
		e.playSoundByID("button");
		if (buttonName.StartsWith("main_menu_start_episode")) {
			// The number is whatever follows the prefix: main_menu_start_episode9 gives 9.
			int epNum = int.Parse(buttonName.Replace("main_menu_start_episode", ""));
			// A number at or past epsD's length starts at once; below it, epsD[n] == 1 means
			// bought, and any other value goes to eps.callEpisode instead.
			if (epNum >= e.epsD.Length || e.epsD[epNum] == 1) {
				e.menuMusic.GetComponent<AudioSource>().Stop();
				e.startNewGame(epNum);
			} else e.GetComponent<eps>().callEpisode(epNum);
		}
		// Continuing needs a launched game and goes back to engine.previousScene with the menu
		// music stopped.
		if (buttonName == "button_continue_game" && e.gameLaunched) {
			e.menuMusic.GetComponent<AudioSource>().Stop();
			e.pauseMusic(true);
			e.changeScene(e.previousScene);
		}
		if (buttonName == "button_save_load") makeActive("save_load");
		if (buttonName == "button_back" || buttonName == "button_options_confirm_exit_no") makeActive("main_screen");
		if (buttonName == "button_options") makeActive("options");
		if (buttonName == "button_close") makeActive("exit_confirm_screen");
		if (buttonName == "button_options_confirm_exit_yes") Application.Quit();
		// Loading is always open, but saving only with a launched game; saving records which of
		// the two the slot screen serves.
		if ((buttonName == "button_save" && e.gameLaunched) || buttonName == "button_load") {
			saving = buttonName == "button_save";
			makeActive("save");
		}
		// Saving takes only slots 2 to 4, so a save click on slot 1 does nothing. An empty slot
		// skips the confirmation: buttonName is rewritten to the yes answer, which the check below
		// then handles, so this block must stay above it.
		if (buttonName == "button_save_slot" && saving && slotNum > 1) {
			slotToSave = slotNum;
			if (e.checkIfSaveisValid(slotNum)) makeActive("save_overwrite_confirm_screen"); else buttonName = "button_options_confirm_save_overwrite_yes";
		}
		// A rewritten buttonName no longer matches here, so an empty-slot save never also loads.
		if (buttonName == "button_save_slot" && !saving) {
			e.loadGameFromDisc(slotNum);
			// Menu music stops only if the load left currentScene other than main_menu.
			if (e.currentScene != "main_menu") e.menuMusic.GetComponent<AudioSource>().Stop();
		}
		if (buttonName == "button_options_confirm_save_overwrite_yes") {
			e.saveGameToDisc(slotToSave);
			makeActive("save");
		}
		if (buttonName == "button_options_confirm_save_overwrite_no") makeActive("save");
		if (buttonName.StartsWith("option_")) optionButton(buttonName);
	}

	void optionButton (string buttonName) {
		engine e = engine.Instance;
		if (buttonName == "option_music") {
			e.isMusicOn = !e.isMusicOn;
			if (e.isMusicOn) e.menuMusic.GetComponent<AudioSource>().Play();
			else { e.menuMusic.GetComponent<AudioSource>().Stop(); e.GetComponent<soundManager>().serviceStopAllMusic(); }
		}
		if (buttonName == "option_tips") e.isTipsOn = !e.isTipsOn;
		if (buttonName == "option_speech") e.isVoiceOn = !e.isVoiceOn;
		if (buttonName == "option_lang_en") game_interface.Instance.reloadLanguage("EN");
		if (buttonName == "option_lang_ru") game_interface.Instance.reloadLanguage("RU");
		if (buttonName == "option_google_play") {
			if (e.isSocialOn) e.GetComponent<socialServices>().signOut(); else e.GetComponent<socialServices>().signIn();
		}
		if (buttonName == "option_achievements") e.GetComponent<socialServices>().showAchievements();
		// Every option press, achievements included, rewrites the options file and refreshes the
		// marks and prices; the prices are refreshed because their bought text depends on the
		// language.
		e.saveOptionsToDisc();
		refreshOptions();
		refreshEps();
	}

	public void makeActive (string screen) {
		// Shows exactly one screen, hiding the other five.
		foreach (string s in screens) transform.Find(s).gameObject.SetActive(s == screen);
		currentScreen = screen;
		if (screen == "save") refreshSlots();
		if (engine.Instance.specialMode) specialMode.Instance.sayCurrentScreenName(screen);
	}
}
