/*
 * Tests of the main menu, each from a new boot. Press finds a button by name, clicks it and runs a
 * tenth of a second. The tests then check the active scene, the menu's current screen, the menu
 * music and what saveLoad reads back. Two tests boot twice on the same data path, so the options
 * and save slots written in the first boot are read in the second. Platform, store price and
 * sign-in results are set before the presses, through the boot's settings action or static fields.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class MainMenuTests
{
	// clicks a shown button (slot: the save slot button with that slotNum) and lets the game run
	internal static void Press (string name, int slot = 0)
	{
		// For a slot above 0, every buttonHandler is scanned, inactive ones too, and the last one
		// with this name and that slotNum is taken. A click that fails fails the test, with the
		// button's name as the message.
		GameObject button = GameObject.Find(name);
		foreach (buttonHandler b in Object.FindObjectsOfTypeAll(typeof(buttonHandler)))
			if (slot > 0 && b.name == name && b.slotNum == slot) button = b.gameObject;
		Assert.True(Host.Click(button), name);
		Host.Run(0.1f);
	}

	static mainmenu Menu { get { return GameObject.Find("scene_mainmenu").GetComponent<mainmenu>(); } }
	static AudioSource MenuMusic { get { return engine.Instance.menuMusic.GetComponent<AudioSource>(); } }

	[Fact]
	public void StartsEpisodeOneAndContinuesItAfterAPause ()
	{
		Game.Boot();
		// Continue with no game running is expected to leave the main menu open.
		Press("button_continue_game");
		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);

		Press("main_menu_start_episode1");
		Assert.Equal("S1E1_start_cutscene_01", SceneManager.GetActiveScene().name);
		Assert.False(MenuMusic.isPlaying);
		engine.Instance.debugAction("MUSIC_PLAY(track)"); // the game's music, quieter in the menu
		// Pausing starts the menu music while the game's track keeps playing below volume 1.
		// Continuing stops the menu music and restores volume 1.
		Press("pause_button");
		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
		Assert.True(MenuMusic.isPlaying);
		Assert.True(GameObject.Find("sound_track").GetComponent<AudioSource>().volume < 1);
		Press("button_continue_game");
		Assert.Equal("S1E1_start_cutscene_01", SceneManager.GetActiveScene().name);
		Assert.False(MenuMusic.isPlaying);
		Assert.Equal(1, GameObject.Find("sound_track").GetComponent<AudioSource>().volume);

		// episode 9 is no purchase item: its button starts it, and its AFTER line runs at the cutscene's end
		Press("pause_button");
		Press("main_menu_start_episode9");
		Assert.Equal("game_scene", SceneManager.GetActiveScene().name);
		engine.Instance.checkAction("AFTER", "AFTER");
		Assert.Equal("Here we go.", game_interface.Instance.subtitles.GetComponent<TextMesh>().text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SavesToASlotOverwritesItAfterAskingAndLoadsItBack ()
	{
		string disc = Game.NewDataPath();
		Game.Boot(null, disc);
		Press("main_menu_start_episode1");
		engine.Instance.debugAction("MUSIC_PLAY(track)");
		Press("pause_button");
		Press("button_save_load");
		// Slot 1 is expected to take no save, so Load(1) stays null. Slot 2 saves, and its label
		// shows the saved date, which slot 3's label does not.
		Press("button_save");
		Assert.Equal("save", Menu.currentScreen);
		Press("button_save_slot", 1);
		Assert.Null(saveLoad.Load(1));
		Press("button_save_slot", 2);
		Assert.Equal(saveLoad.Load(2).currentDate, GameObject.Find("main_menu_save_slot2").GetComponent<TextMesh>().text);
		Assert.NotEqual(saveLoad.Load(2).currentDate, GameObject.Find("main_menu_save_slot3").GetComponent<TextMesh>().text);

		// A minute of play is expected to make gameTime 1, and saving over slot 2 asks first. "No"
		// keeps its gameTime of 0, and "yes" writes 1.
		Host.Run(60f);
		Press("button_save_slot", 2);
		Assert.Equal("save_overwrite_confirm_screen", Menu.currentScreen);
		Press("button_options_confirm_save_overwrite_no");
		Assert.Equal(0, saveLoad.Load(2).gameTime);
		Press("button_save_slot", 2);
		Press("button_options_confirm_save_overwrite_yes");
		Assert.Equal(1, saveLoad.Load(2).gameTime);

		// A new boot on the same data path. Loading the empty slot 3 stays in the menu. Slot 2
		// restores the scene and the game time, with the track playing and the menu music stopped.
		Game.Boot(null, disc);
		Press("button_save_load");
		Press("button_load");
		Press("button_save_slot", 3);
		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
		Press("button_save_slot", 2);
		Assert.Equal("S1E1_start_cutscene_01", SceneManager.GetActiveScene().name);
		Assert.Equal(1, engine.Instance.gameTime);
		Assert.False(MenuMusic.isPlaying);
		Assert.True(GameObject.Find("sound_track").GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OptionsToggledAreOnDiscAtTheNextStart ()
	{
		string disc = Game.NewDataPath();
		Game.Boot(() => Application.systemLanguage = SystemLanguage.English, disc);
		Press("button_options");
		// Child 0 of each option button is its on mark.
		GameObject musicOn = GameObject.Find("option_music").transform.GetChild(0).gameObject;
		Assert.True(musicOn.activeSelf);
		Press("option_music");
		Assert.False(musicOn.activeSelf);
		Assert.False(MenuMusic.isPlaying);
		Press("option_tips");
		Press("option_speech");
		// The Russian language takes effect at once: the episode 1 label changes to Russian text.
		Press("option_lang_ru");
		Assert.Equal("Куплено", Game.Find("main_menu_start_episode1").transform.GetChild(0).GetComponent<TextMesh>().text);

		// Booted again on the same data path, all three options are expected off and the language
		// RU. The mm_vk_ru sprite is shown (alpha 1) and mm_fb_en hidden (alpha 0).
		Game.Boot(() => Application.systemLanguage = SystemLanguage.English, disc);
		Assert.False(engine.Instance.isMusicOn || engine.Instance.isTipsOn || engine.Instance.isVoiceOn || MenuMusic.isPlaying);
		Assert.Equal("RU", game_interface.Instance.selectedLanguage);
		Assert.Equal(1, GameObject.Find("mm_vk_ru").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(0, GameObject.Find("mm_fb_en").GetComponent<SpriteRenderer>().color.a);
		Press("button_options");
		Assert.False(GameObject.Find("option_tips").transform.GetChild(0).gameObject.activeSelf);
		Assert.True(GameObject.Find("option_lang_ru").transform.GetChild(0).gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ExitAsksAndYesQuits ()
	{
		Game.Boot();
		// Close asks first. "No" returns to the main screen without quitting, and "yes" requests
		// the quit.
		Press("button_close");
		Assert.Equal("exit_confirm_screen", Menu.currentScreen);
		Press("button_options_confirm_exit_no");
		Assert.Equal("main_screen", Menu.currentScreen);
		Assert.False(Host.QuitRequested);
		Press("button_close");
		Press("button_options_confirm_exit_yes");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void OnAndroidAnUnboughtEpisodeGoesToTheStoreAndGooglePlaySignsInFromTheOptions ()
	{
		// On Android, episode 1 is a store item. Its label shows the price set here as "3 EUR",
		// and pressing it records one purchase attempt for that product id and leaves the menu
		// open.
		Game.Boot(() => {
			Application.platform = RuntimePlatform.Android;
			StandInStore.SetPrice("com.talrinix.game.free.odysseus1.episode1", 3, "EUR");
		});
		Assert.Equal("3 EUR", GameObject.Find("main_menu_start_episode1").transform.GetChild(0).GetComponent<TextMesh>().text);
		Press("main_menu_start_episode1");
		Assert.Equal(new[] { "com.talrinix.game.free.odysseus1.episode1" }, StandInStore.PurchaseAttempts);
		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);

		Press("button_options");
		// With sign-in set to succeed, the Google Play option turns social on and shows its mark,
		// and the achievements option shows them once. Pressing the Google Play option again turns
		// social off and hides the mark.
		Social.StandInSignedIn = true;
		Press("option_google_play");
		Assert.True(engine.Instance.isSocialOn);
		Assert.True(GameObject.Find("option_google_play").transform.GetChild(0).gameObject.activeSelf);
		Press("option_achievements");
		Assert.Equal(1, Social.StandInAchievementsShown);
		Press("option_google_play");
		Assert.False(engine.Instance.isSocialOn);
		Assert.False(GameObject.Find("option_google_play").transform.GetChild(0).gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}
}
