// The special mode for blind players: the game played by keys and heard through the speech stand-in.
using System.Linq;
using Crosstales.RTVoice;
using UnityEngine;
using Xunit;

public class SpecialModeTests
{
	// a key pressed, then the loop runs (phrases finish); what the game said meanwhile
	static string[] Key (string key, float run = 4f)
	{
		// Only the phrases spoken after this key are returned.
		int before = Speaker.StandInSpoken.Count;
		Host.Press(key);
		Host.Run(run);
		return Speaker.StandInSpoken.Skip(before).ToArray();
	}

	/// <summary>
	/// Texts for the ids, in the order given.
	/// </summary>
	static string[] T (params string[] ids) { return ids.Select(id => textBase.Instance.getTextByID(id)).ToArray(); }

	// three Spaces in the main menu, then Right, Enter: episode 1 starts in a room with a card and a console (pivot)
	static string[] Start ()
	{
		Game.Boot();
		Assert.Equal(T("special_mode_greeting"), Speaker.StandInSpoken);	// said at the start, special mode or not
		// Lets the greeting finish before the keys.
		Host.Run(5f);
		Loader.Scenes["S1E1_start_cutscene_01"] = () => {
			Loader.Room();
			Loader.SceneObject("inv_card", new Vector3(-2, 0, 0));
			Loader.SceneObject("inv_gameboy", new Vector3(2.5f, 0, 0), "normal", true);
		};
		engine.Instance.logicScript[0] = new TextAsset(string.Empty);
		// Room rules: using the card gives a donut; the gameboy talks when looked at, or when used
		// with the donut in hand.
		engine.Instance.logicScript[3] = new TextAsset(Quest.Line("USE", "inv_card", "TAKE(inv_donut)") + Quest.Line("LOOK", "inv_gameboy", "TALK(default_look^dialogSet^1)")
			+ Quest.Line("USEON", "inv_gameboy", "TALK(default_useon^dialogSet^1)", "inv_donut=inhand"));
		// Only the third Space turns the mode on and returns the activation phrase.
		Key("space", 0.1f);
		Key("space", 0.1f);
		return Key("space", 0.1f);
	}

	[Fact]
	public void ThreeSpacesTurnItOnAndTheMenuIsWalkedByVoiceOnePhraseAtATime ()
	{
		Assert.Equal(T("special_mode_activated"), Start());
		// queued phrases follow in order; Left Ctrl silences one and goes on to the next at once
		Assert.Equal(T("special_mode_you_are_in"), Key("left ctrl", 0.02f));
		Assert.Equal(T("special_mode_mainmenu_main_screen"), Key("left ctrl", 2f));
		Assert.False(Speaker.StandInIsSpeaking);

		Assert.Equal(T("special_mode_mainmenu_start"), Key("right"));
		Assert.Equal(T("special_mode_mainmenu_save_load"), Key("right", 0.1f));
		Assert.Empty(Key("left", 3f));	// a key while speaking: the error sound and nothing else
		Assert.NotNull(GameObject.Find("sound_special_error"));
		Assert.Equal(T("special_mode_mainmenu_start"), Key("left"));
		Assert.Equal(T("special_mode_mainmenu_continue"), Key("left"));
		Assert.Equal(T("special_mode_mainmenu_exit"), Key("left"));
		Assert.Equal(T("special_mode_mainmenu_continue"), Key("right"));
		Assert.Equal(T("special_mode_mainmenu_continue_notlaunched"), Key("return"));
		Host.Press(KeyCode.KeypadEnter, 10);	// keypad Enter held: acts once, no error sound for the frames it is down
		Assert.Null(GameObject.Find("sound_special_error"));
		// More presses than needed, so the speed stops at 3 going up and at 0.2 going down.
		for (int i = 0; i < 6; i++) Key("+", 0.02f);
		Assert.Equal("Speech speed: 3", Host.Log.Last());
		for (int i = 0; i < 15; i++) Key("-", 0.02f);
		Assert.Equal("Speech speed: 0.2", Host.Log.Last());
		Assert.Equal(T("special_mode_mainmenu_start"), Key("right", 2f));	// 8 letters at 0.2: 2.7 s
		Assert.True(Speaker.StandInIsSpeaking);

		// the load screen says a slot with its date
		Host.Run(1f);
		// Walks to the load screen, with time for each slower phrase to end.
		foreach (string key in new[] { "right", "return", "right", "return" }) Key(key, 15f);
		Assert.Equal(new[] { "Slot one", "Slot one, saved empty" }, Key("right", 10f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void InARoomArrowsWalkTheObjectsSpaceLooksEnterUsesAndAnItemIsSelectedAndApplied ()
	{
		Start();
		// Lets the last menu phrase finish.
		Host.Run(4f);
		Key("right");
		Assert.Equal(T("S1E1_special_locations_intro"), Key("return"));
		Assert.Equal("S1E1_start_cutscene_01", engine.Instance.currentScene);
		// J moves between the room and the inventory.
		Assert.Equal(T("special_at_the_inventory"), Key("j"));
		Assert.Equal(T("special_inventory_empty"), Key("space"));	// nothing to look at in an empty inventory
		Assert.Equal(T("special_from_the_inventory"), Key("j"));
		Assert.Equal(T("inv_gameboy"), Key("right"));
		Assert.Equal(T("inv_card"), Key("right"));
		Assert.Equal(T("inv_gameboy"), Key("left"));
		Assert.Equal(T("special_look_common", "inv_gameboy", "special_mode_game_char_default", "default_look^dialogSet^1"), Key("space"));
		Assert.Empty(Key("right"));	// the text on screen goes
		Assert.Equal(T("inv_card"), Key("right"));
		// Using the card and taking the donut are said as one phrase.
		Assert.Equal(T("special_use_common", "inv_card", "special_use_take_object", "inv_donut"), Key("return"));
		Assert.Equal(T("special_at_the_inventory"), Key("j"));
		Assert.Equal(T("inv_donut"), Key("right"));
		// Up selects the current inventory item for applying.
		Assert.Equal(T("special_inventory_item_selected_01", "inv_donut", "special_inventory_item_selected_02"), Key("up"));
		Assert.True(game_interface.Instance.inventoryObjectSelected);
		Assert.Equal(T("inv_gameboy"), Key("left"));
		// An exit is added while the donut is still selected.
		Loader.Make("exit", GameObject.Find("objects"), typeof(BoxCollider2D), typeof(Animator), typeof(changeLocationObject));
		Assert.Equal(T("special_exit"), Key("right"));
		Assert.Equal(T("special_inventory_item_apply_01", "inv_donut", "special_inventory_item_apply_02"), Key("return"));	// an item is not used on an exit
		Assert.Equal(T("inv_gameboy"), Key("left"));
		// Down applies the selected donut to the gameboy, which meets its donut-in-hand rule.
		Assert.Equal(T("special_inventory_item_apply_01", "inv_donut", "special_inventory_item_apply_02", "inv_gameboy", "special_mode_game_char_default", "default_useon^dialogSet^1"), Key("down"));
		Assert.False(game_interface.Instance.textOnScreen);	// the last phrase said, the subtitle goes by itself
		Assert.Empty(Host.Errors);
	}
}
