// The main_menu scene, as the Unity editor would hold it: scene data, not game logic.
// scene_mainmenu (mainmenu) holds its screens, main_screen shown; their buttons go to mainmenu.pressMenuButton.
using UnityEngine;

public static class MainMenuScene
{
	public static void Build ()
	{
		new GameObject("objects");
		// the debug field's switch: outside scene_mainmenu, its click goes to game_interface.interface_button_clicked
		Loader.Button("enable_debug_set", null, string.Empty).transform.position = new Vector3(2.9f, 1.5f, 0);
		GameObject menu = new GameObject("scene_mainmenu");
		menu.SetActive(false);
		menu.AddComponent<mainmenu>().currentScreen = "main_screen";
		Loader.Make("mm_fb_en", menu, typeof(SpriteRenderer)).transform.position = new Vector3(2.9f, -1.5f, 0);
		Loader.Make("mm_vk_ru", menu, typeof(SpriteRenderer)).transform.position = new Vector3(2.9f, -1.5f, 0);

		GameObject main = Page(menu, "main_screen", "main_menu_start_episode1", "main_menu_start_episode2", "button_continue_game", "button_save_load", "button_options", "button_close", "main_menu_start_episode9");
		Loader.Text("price", main.transform.GetChild(0).gameObject);
		Loader.Text("price", main.transform.GetChild(1).gameObject);
		Page(menu, "save_load", "button_save", "button_load", "button_back");
		GameObject save = Page(menu, "save", "button_back");
		for (int i = 1; i < 5; i++)
		{
			GameObject slot = Loader.Button("button_save_slot", save, string.Empty);
			slot.GetComponent<buttonHandler>().slotNum = i;
			slot.transform.localPosition = new Vector3(0, 1.2f - 0.4f * i, 0);
			Loader.Text("main_menu_save_slot" + i, slot);
		}
		GameObject options = Page(menu, "options", "option_music", "option_tips", "option_speech", "option_lang_en", "option_lang_ru", "option_google_play", "option_achievements", "button_back");
		for (int i = 0; i < 6; i++) Loader.Make("on", options.transform.GetChild(i).gameObject, typeof(SpriteRenderer));
		Page(menu, "exit_confirm_screen", "button_options_confirm_exit_yes", "button_options_confirm_exit_no");
		Page(menu, "save_overwrite_confirm_screen", "button_options_confirm_save_overwrite_yes", "button_options_confirm_save_overwrite_no");
		menu.SetActive(true);
	}

	// a screen with its buttons one under another; only main_screen is shown at first
	static GameObject Page (GameObject menu, string name, params string[] buttons)
	{
		GameObject page = Loader.Make(name, menu);
		for (int i = 0; i < buttons.Length; i++)
			Loader.Button(buttons[i], page, string.Empty).transform.localPosition = new Vector3(0, 1.2f - 0.4f * i, 0);
		page.SetActive(name == "main_screen");
		return page;
	}
}
