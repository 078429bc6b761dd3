/*
 * Tests of the logic-script interpreter. Each test boots a new player and puts its own lines into
 * logicScript[3]. It starts episode 1 and then calls checkAction, changeScene or the debug field
 * directly, checking the engine's and the interface's state through E and GI. A line is
 * CONDITIONS[ACTION, OBJECT, OBJECT_STATES] then ACTIONS, one per text line, and several steps
 * check that a line whose conditions fail does nothing. The Host.Run calls between steps let
 * waits, walks and scene changes finish.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LogicTests
{
	static engine E { get { return engine.Instance; } }
	static game_interface GI { get { return game_interface.Instance; } }

	// a new game of episode 1 with the test's own common logic, in the cabin (the start cutscene skipped)
	static void NewGameInCabin (string logic)
	{
		// English is chosen so that the phrases and the task title asserted below are the English
		// ones.
		Game.Boot(() => Application.systemLanguage = SystemLanguage.English);
		// The cabin is registered before the game starts, because the skip below leads there. Its
		// box starts closed, the state the first CheckAction line requires.
		Loader.Scenes["S1E1_cabin"] = () => { Loader.Room(); Loader.SceneObject("box", new Vector3(1, 0, 0), "closed", true); };
		E.logicScript[3] = new TextAsset(logic);
		E.startNewGame(1);
		Host.Run(0.1f);
		E.checkAction("USE", "S1E1_skip_start_cutscene");
		Host.Run(2.5f);	// in the cabin, the start's greeting said
	}

	static string State (string name) { return GameObject.Find(name).GetComponent<Animator>().stateName; }

	[Fact]
	public void ANewGameClearsTheStateAndStartsWithTheCutsceneAndItsAfterAction ()
	{
		// The state is dirtied first, so the asserts show startNewGame resetting it: DONUTS back
		// to 0, the scene-init flag and task slot cleared, and CURRENT_EPISODE set to 1.
		Game.Boot();
		E.globalQuestVariables[engine.DONUTS] = 5;
		E.sceneInited[3] = true;
		GI.tasks[0] = "1";
		E.startNewGame(1);
		Host.Run(0.1f);
		Assert.Equal("S1E1_start_cutscene_01", SceneManager.GetActiveScene().name);
		Assert.Equal("S1E1_start_cutscene_01", E.afterAction);
		Assert.Equal(0, E.globalQuestVariables[engine.DONUTS]);
		Assert.Equal(1, E.globalQuestVariables[engine.CURRENT_EPISODE]);
		Assert.False(E.sceneInited[3]);
		Assert.Equal(string.Empty, GI.tasks[0]);

		// skipped, the cutscene leads to the cabin, and its AFTER action is dropped
		GI.skip_button.SetActive(true);
		// The skip button has just been made active so that the click reaches it. The 1.1 s run
		// lets the change to the cabin finish.
		Host.Click(GI.skip_button);
		Host.Run(1.1f);
		Assert.Equal("S1E1_cabin", SceneManager.GetActiveScene().name);
		Assert.Equal(string.Empty, E.afterAction);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASecondNewGameOfTheSameEpisodeFindsItsScenesInTheirInitialStates ()
	{
		// The first game opens the box and moves Oddy. After going to the cabin and starting
		// episode 1 again from the menu, the box is expected back in normal and Oddy at x 0.
		Quest.Start(Quest.Line("USE", "box", "CHANGE_STATE(box=open)"));
		E.checkAction("USE", "box");
		character.Instance.transform.position = new Vector3(1.5f, -0.6f, 0);
		E.changeScene("S1E1_cabin");
		Host.Run(0.1f);
		MainMenuTests.Press("pause_button");
		MainMenuTests.Press("main_menu_start_episode1");
		Assert.Equal("normal", State("box"));
		Assert.Equal(0f, character.Instance.transform.position.x);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CheckActionMeetsItsConditionsAndRunsEveryActionWord ()
	{
		// The first line needs the box closed and DONUTS 0, so it runs only once. The third needs
		// the donut in the inventory and starts the AFTER chain, and the USEON line needs it in
		// hand. The ANY_OBJECT line catches looks at objects with no line of their own.
		NewGameInCabin(
			"CONDITIONS[ACTION(USE),OBJECT(box),OBJECT_STATES(box=closed;GLOBALVARIABLE%DONUTS=0)]|ACTIONS[CHANGE_STATE(box=open),TAKE(inv_donut),SETGLOBAL(DONUTS=1),SOUND_PLAY(beep),MUSIC_PLAY(track),PROGRESS(2),TASK_SET(1),MOUSE_BLOCK,CHAR_BLOCK,HIDE_INTERFACE]\n" +
			"CONDITIONS[ACTION(USEON),OBJECT(box),OBJECT_STATES(inv_donut=inhand)]|ACTIONS[DROP(inv_donut),TASK_COMPLETE(1),ACHIVEMENT(2),SOUND_STOP(beep),MOUSE_UNBLOCK,CHAR_UNBLOCK,SHOW_INTERFACE,CHAR_STATE(char_use),CHAR_MOVE(box),CHAR_FLIPX]\n" +
			"CONDITIONS[ACTION(USE),OBJECT(box),OBJECT_STATES(inv_donut=inInventory)]|ACTIONS[SETAFTER(box_after),WAIT(0.5)]\n" +
			"// the AFTER chain\n" +
			"CONDITIONS[ACTION(AFTER),OBJECT(box_after),OBJECT_STATES(nil)]|ACTIONS[CHANGE_STATE(box=closed),MUSIC_STOP(track),SPECIAL_TASKS,AUTOSAVE]\n" +
			"CONDITIONS[ACTION(LOOK),OBJECT(ANY_OBJECT),OBJECT_STATES(nil)]|ACTIONS[TALK(default_look^dialogSet^1)]");
		GameObject box = GameObject.Find("box");

		// One call runs all ten words. HIDE_INTERFACE shows as the inventory animator's
		// removeInventory state, and SOUND_PLAY as a new sound_beep object.
		E.checkAction("USE", "box");
		Assert.Equal("open", State("box"));
		Assert.Equal("inv_donut", GI.inventory[0].GetComponent<inventory_object>().sceneObjectName);
		Assert.Equal(1, E.globalQuestVariables[engine.DONUTS]);
		Assert.NotNull(GameObject.Find("sound_beep"));
		Assert.Equal("track", E.currentMusic);
		Assert.True(E.progressChecked[2]);
		Assert.Equal("1", GI.tasks[0]);
		Assert.True(GI.mouseScriptBlocked && character.Instance.charBlocked);
		Assert.Equal("removeInventory", GI.inventoryObject.GetComponent<Animator>().stateName);

		// box open, donut in the inventory: the AFTER chain runs after its wait
		E.checkAction("USE", "box");
		// SETAFTER sets afterAction at once, while WAIT(0.5) holds the chain back. After 0.6 s the
		// chain has closed the box, cleared afterAction, spoken the task list and written
		// save1.json. 0.3 s more are expected to have lowered the track's volume below 1 rather
		// than removed it.
		Assert.Equal("box_after", E.afterAction);
		Host.Run(0.6f);
		Assert.Equal("closed", State("box"));
		Assert.Equal(string.Empty, E.afterAction);
		Assert.Contains("Your tasks:", Crosstales.RTVoice.Speaker.StandInSpoken);
		Host.Run(0.3f);
		Assert.True(GameObject.Find("sound_track").GetComponent<AudioSource>().volume < 1);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save1.json")));

		// closed again, but the global variable keeps the first line from running twice
		E.checkAction("USE", "box");
		Assert.Null(GI.inventory[1]);

		// the donut not in hand: nothing; in hand: used on the box
		E.checkAction("USEON", "box");
		// Without the donut in hand the USEON line's condition fails and the donut stays.
		// inventory_object_clicked then puts it in hand, so the second call runs.
		Assert.NotNull(GI.inventory[0]);
		GI.inventory_object_clicked(GI.inventory[0]);
		E.checkAction("USEON", "box");
		Host.Frame();
		Assert.Null(GI.inventory[0]);
		Assert.Equal(string.Empty, GI.tasks[0]);
		// TASK_COMPLETE clears task slot 0 and ACHIVEMENT(2) sets coffeeCheck[2]. CHAR_MOVE leaves
		// Oddy making the action toward the box, now the current object, and CHAR_FLIPX gives a
		// localScale.x of -1.
		Assert.True(E.coffeeCheck[2]);
		Assert.Null(GameObject.Find("sound_beep"));
		Assert.False(GI.mouseScriptBlocked || character.Instance.charBlocked);
		Assert.Equal("inventoryInPosition", GI.inventoryObject.GetComponent<Animator>().stateName);
		Assert.True(GI.isCharMakingAction && character.Instance.scriptMoving);
		Assert.Equal(box, GI.currentObject);
		Assert.Equal(-1, character.Instance.transform.localScale.x);

		// any object: its own phrase, with its speaker type, else the default one
		E.checkAction("LOOK", "box");
		Assert.Equal("Nothing special.", GI.subtitles.GetComponent<TextMesh>().text);
		E.checkAction("LOOK", "rubber_duck_inv");
		// The rubber duck's own phrase also carries its speaker's colour, (1, 1, 0.71).
		Assert.Equal("Quack!", GI.subtitles.GetComponent<TextMesh>().text);
		Assert.Equal(new Color(1, 1, 0.71f), GI.subtitles.GetComponent<TextMesh>().color);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AScenesStateComesBackAndRemoteStateChangesAnUnloadedScene ()
	{
		// USE on the box opens it and goes to the hall. LOOK on the box sets the hall's lamp from
		// the cabin, then goes there. USE on exit_current_scene goes back to the scene that was
		// left.
		NewGameInCabin(
			"CONDITIONS[ACTION(USE),OBJECT(box),OBJECT_STATES(nil)]|ACTIONS[CHANGE_STATE(box=open),CHANGE_SCENE(hall)]\n" +
			"CONDITIONS[ACTION(LOOK),OBJECT(box),OBJECT_STATES(nil)]|ACTIONS[REMOTE_STATE(hall%lamp=lamp_on),CHANGE_SCENE(hall)]\n" +
			"CONDITIONS[ACTION(USE),OBJECT(exit_current_scene),OBJECT_STATES(nil)]|ACTIONS[CHANGE_PREVIOUS_SCENE]");
		// The hall holds a lamp starting in lamp_off and a close button whose click is expected to
		// run the exit line.
		Loader.Scenes["hall"] = () => { Loader.Room(); Loader.SceneObject("lamp", Vector3.zero, "lamp_off"); Loader.Button("action_interface_close", null, string.Empty); };
		character.Instance.transform.position = new Vector3(1.5f, -0.6f, 0);

		E.checkAction("USE", "box");
		Host.Run(1.1f);
		// The lamp is untouched on the first visit. Back in the cabin, the box is still open and
		// Oddy stands where he was put before leaving.
		Assert.Equal("lamp_off", State("lamp"));
		Host.Click(GameObject.Find("action_interface_close"));
		Host.Run(1.1f);
		Assert.Equal("S1E1_cabin", SceneManager.GetActiveScene().name);
		Assert.Equal("open", State("box"));
		Assert.Equal(new Vector3(1.5f, -0.6f, 0), character.Instance.transform.position);

		// REMOTE_STATE changes the lamp while the hall is not loaded, and the hall is expected to
		// open with lamp_on.
		E.checkAction("LOOK", "box");
		Host.Run(1.1f);
		Assert.Equal("lamp_on", State("lamp"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheDebugFieldRunsAnActionStringAndLogsABadOne ()
	{
		Game.Boot(() => saveLoad.SaveOptions(new dataForOptions { coffeeCheck = new bool[120], selectedLanguage = "EN" }));
		Assert.True(GI.debugField.activeSelf);	// music and tips off: open at the start
		// The button runs the typed action string and closes the field. A second click opens the
		// field again for the next string.
		GameObject button = GameObject.Find("enable_debug_set");
		GameObject.Find("enter_debug_field").GetComponent<InputField>().text = "SETGLOBAL(DONUTS=3)";
		Host.Click(button);
		Assert.Equal(3, E.globalQuestVariables[engine.DONUTS]);
		Assert.False(GI.debugField.activeSelf);

		Host.Click(button);
		GameObject.Find("enter_debug_field").GetComponent<InputField>().text = "CHANGE_STATE(box)";
		// CHANGE_STATE without a state after "=" is expected to be logged as an incorrect action,
		// not raised as an error.
		Host.Click(button);
		Assert.Contains("Incorrect action!", Host.Log);
		Assert.Empty(Host.Errors);
	}
}
