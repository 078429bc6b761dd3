// The lab hanged terminal, driven by clicks on its buttons.
using System;
using UnityEngine;
using Xunit;

public class TerminalTests
{
	/// <summary>
	/// The terminal component that Build makes; it is static so the helpers and both tests share
	/// it, and each Open call rebuilds it through the scene loader.
	/// </summary>
	static S1E1_lab_hanged_terminal t;
	/// <summary>
	/// Read live from engine on every access and indexed by the engine constants, so asserts always
	/// see the current quest values.
	/// </summary>
	static int[] Q { get { return engine.Instance.globalQuestVariables; } }
	static string Text (string id, int len) { return textBase.Instance.getTextByID(id, len); }
	/// <summary>
	/// Looked up by name on each access, so it finds the code board object that Build creates.
	/// </summary>
	static Animator Board { get { return GameObject.Find("scene_05_terminal_code_board").GetComponent<Animator>(); } }
	static TextMesh Mesh (GameObject go) { return go.GetComponent<TextMesh>(); }
	/// <summary>
	/// Searches t.screens by name and skips empty slots; gives null when no screen has that name.
	/// </summary>
	static GameObject S (string name) { return Array.Find(t.screens, s => s != null && s.name == name); }
	/// <summary>
	/// The button type defaults to the name, so a button's type matches its name unless a type is
	/// passed.
	/// </summary>
	static GameObject B (string name, GameObject parent, string type = null) { return Loader.Button(name, parent, type ?? name); }
	static GameObject M (string name, GameObject parent, params Type[] types) { return Loader.Make(name, parent, types); }

	static void Click (string name)
	{
		// The object name is the assert message, so a failed click shows which button was missed;
		// the 0.1 second run lets the click's effects land before the next assert.
		Assert.True(Host.Click(GameObject.Find(name)), name);
		Host.Run(0.1f);
	}

	static void Read ()	// a phrase on screen takes the clicks
	{
		// Stops once no text is on screen, or after 20 clicks so a dialog that never closes cannot
		// loop forever; later asserts then catch it.
		for (int i = 0; i < 20 && game_interface.Instance.textOnScreen; i++) Click("subtitles");
	}

	static void Build ()
	{
		Loader.Room();
		// Kept inactive while every field is wired, so Unity runs the component's Awake and
		// OnEnable only when the object is activated at the end.
		GameObject go = new GameObject("S1E1_lab_hanged_terminal");
		go.SetActive(false);
		t = go.AddComponent<S1E1_lab_hanged_terminal>();
		t.normalTerminal = true;
		// The 13 names fill t.screens by index in this order, so the component's array must
		// already hold at least 13 slots or the loop throws.
		string[] names = "initialScreen objectivesScreen testIntercomScreen serviceScreen settingsScreen messRoomScreen serviceLabScreen serviceTrainingScreen code_screen cameraScreen_01 cameraScreen_02 cameraScreen_03 infoBaseScreen".Split(' ');
		for (int i = 0; i < names.Length; i++) t.screens[i] = M(names[i], go);
		t.initialScreen = S("initialScreen");
		t.objectivesScreen = S("objectivesScreen");
		t.testIntercomScreen = S("testIntercomScreen");
		foreach (string b in "tasks intercom main service".Split(' ')) B("S1E1_terminal_menu_" + b, go);
		// The leading space yields an empty first entry, so the first button is plain
		// "S1E1_minigame_service_settings", which the first test clicks before the mess room.
		foreach (string b in " _mess_room _lab _training _camera".Split(' ')) B("S1E1_minigame_service_settings" + b, go);
		B("S1E1_minigame_infobase", go);
		B("camera_left", go);
		t.standartHeader = M("header", go);
		t.standartHeader_fl = M("header_fl", t.standartHeader, typeof(TextMesh));
		t.standartHeader_sl = M("header_sl", t.standartHeader, typeof(TextMesh));
		t.objective = Host.Prefab("objective");
		t.objective.AddComponent<TextMesh>();
		t.textPrintString = M("print", t.initialScreen, typeof(TextMesh), typeof(terminal_cursor));
		t.hackServiceButton = B("hack", t.initialScreen, "S1E1_minigame_hack_service_terminal");
		t.hackServiceText = M("hackText", t.initialScreen, typeof(TextMesh));
		t.hackServiceLoadingBar = M("hackBar", t.initialScreen, typeof(TextMesh));
		t.volumes = M("volumes", t.testIntercomScreen);
		for (int i = 0; i < 8; i++) M("volume", t.volumes, typeof(SpriteRenderer));
		B("intercom_volume_minus", t.testIntercomScreen);
		B("intercom_volume_plus", t.testIntercomScreen);
		B("S1E1_lab_hanged_terminal_intercom_test", t.testIntercomScreen);
		t.serviceCameraButton = M("serviceCamera", S("serviceScreen"));
		// Slots alternate on and off per light: i = 0 gives light_01_on, i = 1 light_01_off, i = 2
		// light_02_on, up to i = 7 giving light_04_off.
		for (int i = 0; i < 8; i++) t.messButtons[i] = B("S1E1_minigame_mess_room_light_0" + (i / 2 + 1) + (i % 2 == 0 ? "_on" : "_off"), S("messRoomScreen"));
		B("lab_light", S("serviceLabScreen")).AddComponent<minigame_terminal_room_parameters>().variableName = "S1E1_LAB_LIGHT";
		minigame_terminal_training_pic_select pics = B("pics", S("serviceTrainingScreen")).AddComponent<minigame_terminal_training_pic_select>();
		pics.variableName = "S1E1_TRAINING_PICS";
		pics.valuesCount = 3;
		t.codeTextObject = M("code", S("code_screen"), typeof(TextMesh));
		// Each digit button's name differs from its type, which carries the digit after
		// "camera_code_access:".
		for (int i = 0; i < 10; i++) B("digit" + i, S("code_screen"), "camera_code_access:" + i);
		M("scene_05_terminal_code_board", go, typeof(Animator));
		for (int i = 0; i < 12; i++) t.cameraItems[i] = M("item" + i, S("cameraScreen_03"));
		t.infobasePrintString = M("infoPrint", S("infoBaseScreen"), typeof(TextMesh), typeof(terminal_cursor));
		t.infobaseTagName = M("tagName", S("infoBaseScreen"), typeof(TextMesh));
		// The assignment inside the call stores each tag button before Loader.Text adds text to
		// it; these buttons get an empty type.
		for (int i = 0; i < 4; i++) Loader.Text("tagText", t.tagButtons[i] = B("tag" + i, S("infoBaseScreen"), string.Empty));
		go.SetActive(true);
	}

	static void Open (string setup)
	{
		Game.Boot();
		// Registered before the scene change so that changing to this scene name runs Build.
		Loader.Scenes["S1E1_lab_hanged_terminal"] = Build;
		engine.Instance.startNewGame(1);
		Host.Run(0.1f);
		engine.Instance.debugAction("SETAFTER()," + setup);	// the start cutscene skipped
		engine.Instance.changeScene("S1E1_lab_hanged_terminal");
		// Only 0.06 seconds pass, so the terminal's printed text is still partly written for the
		// first assert.
		Host.Run(0.06f);
	}

	[Fact]
	public void TheTerminalPrintsListsTasksAndSetsVolumeLightsAndRoomParameters ()
	{
		Open("TASK_SET(1),TASK_SET(3)");
		string ok = Text("S1E1_lab_terminal_ok_text", 100) + "\n\n\n>";
		// The text is printed a little at a time: just after opening it is a nonempty strict
		// prefix, and after one more second it is complete.
		Assert.StartsWith(Mesh(t.textPrintString).text, ok);
		Assert.InRange(Mesh(t.textPrintString).text.Length, 1, ok.Length - 1);
		Host.Run(1f);
		Assert.Equal(ok, Mesh(t.textPrintString).text);

		Click("S1E1_terminal_menu_tasks");
		// Two tasks were set, giving two children; the second holds task 3 with a "- " prefix.
		Assert.Equal(2, t.objectivesScreen.transform.childCount);
		Assert.Equal("- " + Text("S1E1_tasks_3", 60), Mesh(t.objectivesScreen.transform.GetChild(1).gameObject).text);

		Click("S1E1_terminal_menu_intercom");
		// Volume starts at 4; four minus clicks stop at 1, and eight plus clicks from 1 stop at 8,
		// so both ends are clamped.
		Assert.Equal(4, Q[engine.INTERCOM_VOLUME]);
		for (int i = 0; i < 4; i++) Click("intercom_volume_minus");
		Assert.Equal(1, Q[engine.INTERCOM_VOLUME]);
		for (int i = 0; i < 8; i++) Click("intercom_volume_plus");
		Assert.Equal(8, Q[engine.INTERCOM_VOLUME]);
		Assert.All(t.volumes.GetComponentsInChildren<SpriteRenderer>(), v => Assert.Equal(1f, v.color.a));
		// the first test gives the intercom's phrase; once it has ended, Barton's
		Click("S1E1_lab_hanged_terminal_intercom_test");
		Assert.Equal(Text("S1E1_lab_intercom_test", 30), Mesh(game_interface.Instance.subtitles).text);
		Read();
		Click("S1E1_lab_hanged_terminal_intercom_test");
		Assert.Equal("No more intercom jokes, Oddy.", Mesh(game_interface.Instance.subtitles).text);
		Read();

		Click("S1E1_terminal_menu_service");
		Click("S1E1_minigame_service_settings");
		Click("S1E1_minigame_service_settings_mess_room");
		for (int i = 1; i < 5; i++) Click("S1E1_minigame_mess_room_light_0" + i + "_on");
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Q[engine.S1E1_MESS_ROOM_LIGHT_1], Q[engine.S1E1_MESS_ROOM_LIGHT_2], Q[engine.S1E1_MESS_ROOM_LIGHT_3], Q[engine.S1E1_MESS_ROOM_LIGHT_4] });
		// The pressed "on" button is hidden, so Find returns null; pressing "off" sets the light
		// to 0 and shows it again.
		Assert.Null(GameObject.Find("S1E1_minigame_mess_room_light_02_on"));
		Click("S1E1_minigame_mess_room_light_02_off");
		Assert.Equal(0, Q[engine.S1E1_MESS_ROOM_LIGHT_2]);
		Assert.NotNull(GameObject.Find("S1E1_minigame_mess_room_light_02_on"));

		Click("S1E1_minigame_service_settings_lab");
		Animator light = GameObject.Find("lab_light").GetComponent<Animator>();
		// The animator state follows the variable, value_0 or value_1, and each click toggles it.
		Assert.Equal("value_0", light.stateName);
		Click("lab_light");
		Assert.Equal(1, Q[engine.S1E1_LAB_LIGHT]);
		Assert.Equal("value_1", light.stateName);
		Click("lab_light");
		Assert.Equal(0, Q[engine.S1E1_LAB_LIGHT]);
		Click("S1E1_minigame_service_settings_training");
		// Clicks one, two and three give 1, 2 and 0, as the value wraps at valuesCount of 3.
		for (int i = 1; i < 4; i++) {
			Click("pics");
			Assert.Equal(i % 3, Q[engine.S1E1_TRAINING_PICS]);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HackInfobaseAccessCameraCodeAndCameraThreeFollowTheQuest ()
	{
		Open("SETGLOBAL(S1E1_FOUND_SERVICE_TERMINAL_PROBLEM=4),SETGLOBAL(TERMINAL_LOCATION=3),SETGLOBAL(S1E1_FIND_ROOMBA=1),SETGLOBAL(MESS_ROOM_READY_TO_REPAIR=2)");
		// After 3.5 seconds the hack has finished: the quest variable moves from 4 to 5 and the
		// bar shows ten stars.
		Click("hack");
		Host.Run(3.5f);
		Assert.Equal(5, Q[engine.S1E1_FOUND_SERVICE_TERMINAL_PROBLEM]);
		Assert.Equal("[**********]", Mesh(t.hackServiceLoadingBar).text);
		Assert.Equal(Text("S1E1_minigame_hack_service_terminal_loading_done", 30), Mesh(t.hackServiceText).text);

		Click("S1E1_minigame_infobase");
		// The first tag raises camera access to 1, which the code screen path below relies on.
		Click("tag0");
		Assert.Equal(1, Q[engine.S1E1_CAMERAS_ACCESS]);
		Host.Run(1f);
		Assert.Equal(Text("S1E1_minigame_infobase_tag_access", 65) + "\n\n>", Mesh(t.infobasePrintString).text);
		Read();

		Click("S1E1_minigame_service_settings_camera");
		Assert.True(S("code_screen").activeSelf);
		// Five wrong digits fill the code and are denied; after one second the field resets to
		// five underscores.
		for (int i = 0; i < 5; i++) Click("digit1");
		Assert.Equal("access_code_denied", Board.stateName);
		Host.Run(1f);
		Assert.Equal("_____", Mesh(t.codeTextObject).text);
		// The expected code is granted and raises camera access to 2; two seconds later the first
		// camera screen shows.
		foreach (char c in "07734") Click("digit" + c);
		Assert.Equal("access_code_granted", Board.stateName);
		Assert.Equal(2, Q[engine.S1E1_CAMERAS_ACCESS]);
		Host.Run(2f);
		Assert.True(S("cameraScreen_01").activeSelf);
		Read();

		// Left from the first camera lands on the third; of its 12 items the first five are shown,
		// and the roomba search moves from 1 to 2.
		Click("camera_left");
		Assert.True(S("cameraScreen_03").activeSelf);
		for (int i = 0; i < 12; i++) Assert.Equal(i < 5, t.cameraItems[i].activeSelf);
		Assert.Equal(2, Q[engine.S1E1_FIND_ROOMBA]);
		Assert.Empty(Host.Errors);
	}
}
