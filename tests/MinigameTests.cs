// The minigames in scenes built as theirs would be, played through the loop and clicks.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test registers a scene builder, fills the minigame component's public fields by hand and
/// then plays through clicks. It watches JOKES_COUNT, which the logic lines from On set to a number
/// chosen by the test, to tell that the game ran a given action.
/// </summary>
public class MinigameTests
{
	// A new game of episode ep with only the test's logic lines, then the scene: an "objects" and an inactive
	// "minigame" root that build fills, then woken.
	static void Play (int ep, string scene, Action<GameObject> build, params string[] logic)
	{
		Game.Boot();
		// All four logic scripts share this one TextAsset, so the test's own lines are the only
		// ones that can match.
		TextAsset own = new TextAsset(string.Join("\n", logic));
		for (int i = 0; i < 4; i++) engine.Instance.logicScript[i] = own;
		engine.Instance.startNewGame(ep);
		Host.Frame();
		Loader.Scenes[scene] = () => {
			new GameObject("objects");
			GameObject root = new GameObject("minigame");
			// The root stays inactive while build wires the component's fields and children, so
			// all of them are set before the component wakes.
			root.SetActive(false);
			build(root);
			root.SetActive(true);
		};
		engine.Instance.changeScene(scene);
		Host.Frame();
	}

	// a logic line whose effect shows: JOKES_COUNT = value
	static string On (string action, string obj, int value)
	{
		return "CONDITIONS[ACTION(" + action + "),OBJECT(" + obj + "),OBJECT_STATES(nil)]|ACTIONS[SETGLOBAL(JOKES_COUNT=" + value + ")]";
	}

	/// <summary>
	/// Q returns the engine's array itself, so a write through it changes the game's state. Said
	/// reads the JOKES_COUNT entry.
	/// </summary>
	static int[] Q { get { return engine.Instance.globalQuestVariables; } }
	static int Said { get { return Q[engine.JOKES_COUNT]; } }
	static GameObject At (GameObject go, float x, float y) { go.transform.position = new Vector3(x, y, 0); return go; }
	static GameObject Make (string name, GameObject parent, float x, float y, params Type[] types) { return At(Loader.Make(name, parent, types), x, y); }
	static GameObject Button (string name, GameObject parent, string type, float x, float y) { return At(Loader.Button(name, parent, type), x, y); }
	/// <summary>
	/// The asserts below read a null from F as the object being hidden or gone.
	/// </summary>
	static GameObject F (string name) { return GameObject.Find(name); }
	static string State (string name) { return F(name).GetComponent<Animator>().stateName; }
	static GameObject Anim (string name, GameObject parent) { return Loader.Make(name, parent, typeof(Animator)); }

	/// <summary>
	/// Builds the video grid of six columns by two rows, cell x = coorX·0.5 − 1.75 and y = 0.5 −
	/// coorY·0.5. Column 5 sits at x 0.75 and column 1 at −1.25, the x positions where Oddy and the
	/// robot are placed. Cell 6,2 gets the left flag and cell 5,2 the right flag.
	/// </summary>
	static void VideoScene (GameObject root)
	{
		S1E1_flashback_minigame_video v = root.AddComponent<S1E1_flashback_minigame_video>();
		v.minigameObjects = Loader.Make("minigameObjects", root);
		v.buttons = Loader.Make("buttons", root);
		for (int x = 1; x <= 6; x++)
			for (int y = 1; y <= 2; y++)
			{
				S1E1_flashback_minigame_video_button b = Button("c" + x + y, v.buttons, "cell", x * 0.5f - 1.75f, 0.5f - y * 0.5f).AddComponent<S1E1_flashback_minigame_video_button>();
				b.coorX = x; b.coorY = y; b.left = x == 6 && y == 2; b.right = x == 5 && y == 2;
			}
		v.oddy = Make("oddy", v.minigameObjects, 0.75f, -0.3f, typeof(SpriteRenderer), typeof(Animator));
		v.robot = Make("robot", v.minigameObjects, -1.25f, -0.3f, typeof(SpriteRenderer), typeof(Animator));
		v.oddyCoorX = 5; v.oddyCoorY = 2; v.robotCoorX = 1; v.robotCoorY = 2; v.realSpeed = 5;
		v.victoryPoint = Make("victoryPoint", root, 2, 0);
		Anim("shadow", v.defeatText = Anim("defeatText", root));
		Anim("shadow", v.victoryText = Anim("victoryText", root));
	}

	[Fact]
	public void VideoGameWallBlocksRobotCatchesAndTwoWinsEndIt ()
	{
		// The win line sets 21. S1E1_GAMEBOY_FOUND starts at 1 and each win is expected to raise
		// it. The S1E2 scene gets the same builder because the last win leads there.
		Play(1, "S1E1_flashback_minigame_video", VideoScene, On("USE", "S1E1_flashback_house_gameboy_win", 21));
		Loader.Scenes["S1E2_flashback_minigame_video_02"] = Loader.Scenes["S1E1_flashback_minigame_video"];
		Q[engine.S1E1_GAMEBOY_FOUND] = 1;
		GameObject oddy = F("oddy");
		Vector3 start = oddy.transform.position;
		// From cell 5,2, a click on 6,2 is expected not to move Oddy. Two clicks on 5,2, half a
		// second apart, end in his defeated state. Two seconds later the old object is gone and a
		// new Oddy stands at the start.
		Host.Click(F("c62")); Host.Run(0.5f);
		Assert.Equal(start, oddy.transform.position);
		Host.Click(F("c52")); Host.Run(0.5f);
		Host.Click(F("c52")); Host.Run(0.5f);
		Assert.Equal("S1E1_flashback_minigame_video_oddy_defeated", oddy.GetComponent<Animator>().stateName);
		Host.Run(2f);
		Assert.True(oddy == null);
		Assert.Equal(start, F("oddy").transform.position);
		for (int level = 2; level <= 3; level++)
		{
			// In each level, cell 5,1 and then 6,1 win. The robot keeps its position after the
			// win, and three seconds later the counter equals the loop's level, 2 and then 3.
			Host.Click(F("c51")); Host.Run(0.5f);
			Vector3 robot = F("robot").transform.position;
			Host.Click(F("c61")); Host.Run(0.5f);
			Assert.Equal(robot, F("robot").transform.position);	// the robot stops once Oddy has won
			Assert.Equal("S1E1_flashback_minigame_text_appear", State("victoryText"));
			Host.Run(3f);
			Assert.Equal(level, Q[engine.S1E1_GAMEBOY_FOUND]);
		}
		Assert.Equal("S1E2_flashback_minigame_video_02", SceneManager.GetActiveScene().name);
		Assert.Equal(21, Said);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MagnetronWithinReachOfItsTargetSetsLabEmNear ()
	{
		// With the target at x 1, the magnetron at (0.7, 0.1) is offset 0.3 and 0.1 from it, about
		// 0.32, and is expected to set S1E1_LAB_EM_NEAR to 1. At (0.5, 0.1), about 0.51 away, and
		// at x −2 the flag is 0, so it drops back once the magnetron leaves.
		Play(1, "S1E1_lab", root => Make("magnetron", root, -2, 0).AddComponent<S1E1_lab_check_magnetron>().targetPoint = Make("target", root, 1, 0));
		foreach (float x in new[] { -2f, 0.7f, 0.5f })
		{
			At(F("magnetron"), x, 0.1f);
			Host.Run(0.6f);
			Assert.Equal(x == 0.7f ? 1 : 0, Q[engine.S1E1_LAB_EM_NEAR]);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CupboardDrawerShowsItsItemOrTheDummyAsASceneObject ()
	{
		string d = "S1E1_lab_minigame_cupboard_drawer_";
		Play(1, "S1E1_lab_minigame_cupboard", root => {
			S1E1_lab_minigame_cupboard c = root.AddComponent<S1E1_lab_minigame_cupboard>();
			c.drawers = Loader.Make("drawers", root);
			// Drawers: connector_null at (−1, 0), a6 at (0, 0), f5 at (1, 0) and 1 at (0, 1). The
			// items are scene objects made at the origin.
			Button(d + "connector_null", c.drawers, "drawer", -1, 0);
			Button(d + "a6", c.drawers, "drawer", 0, 0);
			Button(d + "f5", c.drawers, "drawer", 1, 0);
			Button(d + "1", c.drawers, "drawer", 0, 1);
			Func<string, GameObject> item = n => Loader.SceneObject("cupboard_" + n, Vector3.zero);
			c.drawerConnector = item("connector"); c.drawerA6 = item("a6"); c.drawerF5 = item("f5"); c.drawerDummy = item("dummy");
		}, On("USE", "cupboard_connector", 23));
		// Drawer a6 is expected to start invisibleButUsable. Opening connector_null shows it as
		// normal and moves cupboard_connector to (−1, 0.7) as the current object. It also opens
		// the action interface there, and its use button runs the 23 line.
		Assert.Equal("invisibleButUsable", State(d + "a6"));
		Host.Click(F(d + "connector_null"));
		Assert.Equal("normal", State(d + "connector_null"));
		Assert.Equal(new Vector3(-1, 0.7f, 0), F("cupboard_connector").transform.position);
		Assert.Equal(F("cupboard_connector"), game_interface.Instance.currentObject);
		Assert.Equal(new Vector3(-1, 0.7f, 0), game_interface.Instance.actionInterface.transform.position);
		Host.Click(F("action_interface_use"));
		Assert.Equal(23, Said);
		// Opening drawer 1 is expected to close the connector's drawer again and to show the dummy
		// at (0, 0.3) as the current object.
		Host.Click(F(d + "1"));
		Assert.Equal("invisibleButUsable", State(d + "connector_null"));
		Assert.Equal(new Vector3(0, 0.3f, 0), F("cupboard_dummy").transform.position);
		Assert.Equal(F("cupboard_dummy"), game_interface.Instance.currentObject);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PinsNeedTheFanThenTakeElementsOnPinsClearOfBordersAndOthers ()
	{
		Play(1, "S1E1_lab_pins", root => {
			S1E1_lab_pins p = root.AddComponent<S1E1_lab_pins>();
			p.elements = Loader.Make("elements", root);
			p.borders = Loader.Make("borders", root);
			p.pins = Loader.Make("pins", root);
			p.cap = Loader.Make("cap", root, typeof(SpriteRenderer));
			p.fan = Loader.Make("fan", root);
			// Element a (i 0) sits at (−1, −1), 0.3 by 0.3, with one leg at x −1. Element b (i 1)
			// sits at (1, −1), 0.3 by 1.2, with legs at x 1 and 2. The pins are at x −1, 0 and 1,
			// all at y 0, and the 0.2 border box sits at (1, 0.5).
			for (int i = 0; i < 2; i++)
			{
				GameObject e = Make("element", p.elements, i * 2 - 1, -1, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Animator), typeof(buttonHandler));
				e.GetComponent<buttonHandler>().buttonType = "element";
				e.GetComponent<PolygonCollider2D>().size = new Vector2(0.3f, i == 0 ? 0.3f : 1.2f);
				for (int l = 0; l <= i; l++) Make("leg", e, i * 2 - 1 + l, -1);
				Button("pin", p.pins, "pin", i - 1, 0);
			}
			Button("pin", p.pins, "pin", 1, 0);
			Make("border", p.borders, 1, 0.5f, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
			Button("stock", root, "stock", 0, -1.5f);
		}, On("TALK", "S1E1_lab_pins_nofan", 24), On("USE", "S1E1_lab_pins_victory", 124));
		Transform elements = F("elements").transform, pins = F("pins").transform;
		GameObject a = elements.GetChild(0).gameObject, b = elements.GetChild(1).gameObject;
		Action<GameObject> click = go => { Host.Click(go); Host.Run(0.1f); };
		Func<int, GameObject> pin = i => pins.GetChild(i).gameObject;
		// S1E1_LAB_PINS 1 stands for no fan here, so clicking an element runs the nofan talk (24).
		// At 2, the first click moves the element into position, and after 1.5 s a click picks it
		// up so that it follows the mouse's x.
		Q[engine.S1E1_LAB_PINS] = 1;
		click(a);
		Assert.Equal(24, Said);
		Q[engine.S1E1_LAB_PINS] = 2;
		click(a);
		Assert.Equal("moveToPosition", a.GetComponent<Animator>().stateName);
		Host.Run(1.5f);
		click(a);
		Host.MouseAt(new Vector3(100, 100, 0));
		Host.Frame();
		Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(100, 100, 0)).x, a.transform.position.x);
		// Element a on pin 1 (x 0) is expected to snap to the pin.
		click(pin(1));
		Assert.Equal(pins.GetChild(1).position, a.transform.position);
		// At pin 2, b's 1.2 height would reach y 0.6 and cover the border at (1, 0.5). At pin 0,
		// its second leg would land at x 0 where a sits. Neither placement is expected to take: b
		// keeps sortingOrder 5, and the stock click returns it to the stock's x.
		click(b);
		click(pin(2));
		click(pin(0));
		Assert.Equal(5, b.GetComponent<SpriteRenderer>().sortingOrder);
		click(F("stock"));
		Assert.Equal(F("stock").transform.position.x, b.transform.position.x, 3);
		// With a on pin 2, its 0.3 height stays below the border. That frees pin 1, so b fits pin
		// 0 with its legs over pins 0 and 1. This wins (124), and the fan is expected to turn.
		click(a);
		click(pin(2));
		click(b);
		click(pin(0));
		Assert.Equal(124, Said);
		Assert.NotEqual(0, F("fan").transform.eulerAngles.z);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RatWheelRollsWhenItsAnimationEnablesIt ()
	{
		Play(1, "S1E1_lab", root => root.AddComponent<S1E1_lab_rat_wheel>().wheel = Anim("wheel", root));
		// enableWheel is called directly, and the wheel is then expected in its roll state.
		UnityEngine.Object.FindObjectOfType<S1E1_lab_rat_wheel>().enableWheel();
		Assert.Equal("S1E1_lab_rat_wheel_roll", State("wheel"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TrainingBoxThrowsBadElementsOutAndLightsLampsFromPoweredSlots ()
	{
		Play(1, "S1E1_training_room_minigame_box", root => {
			S1E1_training_room_minigame_box box = root.AddComponent<S1E1_training_room_minigame_box>();
			box.slots = Loader.Make("slots", root);
			// Six slots run from x −1.5 to 1 in steps of 0.5. slotHor6 (i 1) starts empty, and
			// slotHor26 (i 3) holds bad_element, whose away child carries the throw-out animation.
			// slotHor1 connects to slotHor6, and slotHor21 to slotHor26.
			string[] names = { "slotHor1", "slotHor6", "slotHor21", "slotHor26", "slot5", "slot7" };
			S1E1_training_room_minigame_box_slot[] s = new S1E1_training_room_minigame_box_slot[6];
			for (int i = 0; i < 6; i++)
			{
				s[i] = Button(names[i], box.slots, "slot", i * 0.5f - 1.5f, 0).AddComponent<S1E1_training_room_minigame_box_slot>();
				s[i].connections = new GameObject[0];
				if (i != 1) s[i].element = Make(i == 3 ? "bad_element" : "e" + i, root, i * 0.5f - 1.5f, 0);
			}
			Anim("away", s[3].element);
			s[0].connections = new GameObject[] { s[1].gameObject };
			s[2].connections = new GameObject[] { s[3].gameObject };
			for (int l = 0; l < 4; l++) { box.lamps[l] = Loader.Make("lamp" + l, root); box.bad_lamps[l] = Loader.Make("bad_lamp" + l, root); }
		}, On("USE", "S1E1_training_room_box_victory", 26));
		// The lamps start hidden, and clicking slotHor26 throws the bad element out.
		Assert.False(F("lamp0") != null || F("lamp3") != null);
		Host.Click(F("slotHor26"));
		Assert.Equal("S1E1_minigame_training_room_box_bad_element_away", State("away"));
		// e4 from slot5 is picked up and follows the mouse's y. Dropped on slotHor6, it lights
		// lamps 0 and 1 and hides bad_lamp0, with lamp 2 still off. slot7's e5 on slotHor26 then
		// lights lamps 2 and 3, which wins (26).
		GameObject held = F("e4");
		Host.Click(F("slot5"));
		Host.MouseAt(new Vector3(100, 100, 0));
		Host.Frame();
		Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(100, 100, 0)).y, held.transform.position.y);
		Host.Click(F("slotHor6"));
		Assert.True(F("lamp0") != null && F("lamp1") != null && F("bad_lamp0") == null && F("lamp2") == null);
		Assert.Contains("enable Lamp 2", Host.Log);
		Host.Click(F("slot7"));
		Host.Click(F("slotHor26"));
		Assert.True(F("lamp2") != null && F("lamp3") != null);
		Assert.Equal(26, Said);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SamStandsWhenHisWalkEnds ()
	{
		Play(2, "S1E2_flashback_sam", root => Loader.Make("sam", root, typeof(Animator), typeof(S1E2_flashback_sam)));
		// stopWalking is called directly and is expected to leave Sam in normal_stand.
		F("sam").GetComponent<S1E2_flashback_sam>().stopWalking();
		Assert.Equal("normal_stand", State("sam"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CardsShuffledAndSwappedWinWhenAllInPlace ()
	{
		Play(2, "S1E2_minigame_card", root => {
			// Eight slot objects, card_0 to card_7, form a 4 by 2 grid: x −1.2 to 1.2 in steps of
			// 0.8, and y −0.5 or 0.5 by integer division. Each holds a button of the same name,
			// with a planets_a child for the first four and planets_b for the rest. card(i) below
			// is whichever button now sits in slot i.
			GameObject objects = F("objects");
			for (int i = 0; i < 8; i++)
				Loader.Make(i < 4 ? "planets_a" : "planets_b", Loader.Button("card_" + i, Make("card_" + i, objects, i % 4 * 0.8f - 1.2f, i / 4 - 0.5f), "card"));
			S1E2_minigame_card c = root.AddComponent<S1E2_minigame_card>();
			c.elements = objects;
			c.select = Loader.Make("select", root);
		}, On("USE", "S1E2_minigame_card_victory", 28));
		Transform slots = F("objects").transform;
		Func<int, GameObject> card = i => slots.GetChild(i).GetChild(0).gameObject;
		// At least one card is expected out of its own slot after the shuffle.
		Assert.Contains(Enumerable.Range(0, 8), i => card(i).name != slots.GetChild(i).name);	// shuffled
		GameObject first = card(0);
		Host.Click(first);
		Assert.Equal(first.transform.position, F("select").transform.position);
		// The partner is chosen so that the first card, swapped into slot 1, is not card_1 landing
		// in its own slot. No victory is expected from this swap.
		Host.Click(card(first.name == "card_1" ? 2 : 1));
		Host.Run(0.1f);
		Assert.DoesNotContain("Victory!", Host.Log);
		// Every card is placed by swaps. For slot i, the inner loop looks right of i for the card
		// named like the slot and swaps the two. The loop's condition rechecks slot i, so it stops
		// once that slot holds its own card.
		for (int i = 0; i < 8; i++)
			for (int j = i + 1; j < 8 && card(i).name != slots.GetChild(i).name; j++)
				if (card(j).name == slots.GetChild(i).name) { Host.Click(card(i)); Host.Click(card(j)); Host.Run(0.1f); }
		Assert.Contains("Victory!", Host.Log);
		// The last card blinks blink_planet_target on the win, and 3 s later the 28 line has run.
		Assert.Equal("blink_planet_target", card(7).GetComponent<Animator>().stateName);
		Host.Run(3f);
		Assert.Equal(28, Said);
		Assert.Empty(Host.Errors);
	}

	static void ConsoleScene (GameObject root)
	{
		// Twelve blocks form a 4 by 3 grid, x −0.6 to 0.6 in steps of 0.4, and y 0.5, 0.1 and −0.3
		// by integer division. Each block has a letter TextMesh child, and the check button sits
		// below.
		root.AddComponent<S1E2_minigame_console>().lampSet = Anim("lampSet", root);
		for (int i = 0; i < 12; i++) Loader.Text("letter", Button("block" + (i + 1), root, "block", i % 4 * 0.4f - 0.6f, 0.5f - i / 4 * 0.4f));
		Button("check", root, "check", 0, -1);
	}

	[Fact]
	public void ConsoleBlocksCycleAreKeptAndTheRightCodeWins ()
	{
		Play(2, "S1E2_minigame_console", ConsoleScene, On("USE", "S1E2_nav_server_console_victory", 29));
		Func<int, string> letter = i => F("block" + i).transform.GetChild(0).GetComponent<TextMesh>().text;
		Assert.Equal("A", letter(12));
		// Checking the starting letters is expected to give the wrong lamp state.
		Host.Click(F("check"));
		Assert.Equal("S1E2_minigame_console_wrong", State("lampSet"));
		Host.Run(4.5f);
		// Twelve clicks step block 12 through the twelve letters A to L, back to A.
		for (int k = 0; k < 12; k++) Host.Click(F("block12"));
		Assert.Equal("A", letter(12));	// past L, back to A
		string code = "EJIDAHKGLBCF";
		// Each block is clicked its code letter's distance from A. For example, 'E' − 'A' = 4
		// clicks for block 1. The three stored positions are then compared with fixed values.
		for (int i = 0; i < 12; i++)
			for (int k = 0; k < code[i] - 'A'; k++) Host.Click(F("block" + (i + 1)));
		Assert.Equal(new[] { 14191813, 10172016, 21111215 }, new[] { Q[engine.S1E2_CONSOLE_POSITION_1], Q[engine.S1E2_CONSOLE_POSITION_2], Q[engine.S1E2_CONSOLE_POSITION_3] });
		// After leaving for the server scene and coming back, block 12 is expected to keep F, the
		// code's last letter, and the check passes (29).
		engine.Instance.changeScene("S1E2_nav_server");
		Host.Frame();
		engine.Instance.changeScene("S1E2_minigame_console");
		Host.Frame();
		Assert.Equal("F", letter(12));
		Host.Click(F("check"));
		Assert.Equal("S1E2_minigame_console_correct", State("lampSet"));
		Host.Run(3f);
		Assert.Equal(29, Said);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LocatorMapMovesWhileHeldAndTarget04FindsMeThenLife ()
	{
		Play(2, "S1E2_minigame_locator", root => {
			S1E2_minigame_locator l = root.AddComponent<S1E2_minigame_locator>();
			// The map holds target 02 at (1.5, 0), an 04 at (3, 0) holding "me", and a second 04
			// at (3, −1.5). The controls start hidden.
			l.scene = Anim("map", root);
			l.targets = Loader.Make("targets", l.scene);
			Make("02", l.targets, 1.5f, 0);
			Loader.Make("me", Make("04", l.targets, 3, 0));
			Make("04", l.targets, 3, -1.5f);
			l.crossChair = Loader.Make("crossChair", root);
			l.signatureData = Anim("signatureData", root);
			l.controlsMinigame = Loader.Make("controls", root);
			Button("right", l.controlsMinigame, "right", 2.5f, -1);
			Button("down", l.controlsMinigame, "down", 2, -1.5f);
		}, On("USE", "S1E2_minigame_locator_me_found", 30), On("USE", "S1E2_minigame_locator_life_found", 130));
		Assert.Null(F("controls"));
		// After 13 s the map's Animator is expected disabled. Holding right 1.6 s reaches the 02
		// signature, and 1.5 s more reaches the 04 one, which finds me (30). Holding down 1.8 s
		// then reaches the second 04, life (130).
		Host.Run(13f);
		Assert.False(F("map").GetComponent<Animator>().enabled);
		Host.Hold(F("right"), 1.6f);
		Assert.Equal("S1E2_minigame_locator_signature_02", State("signatureData"));
		Host.Hold(F("right"), 1.5f);
		Assert.Equal("S1E2_minigame_locator_signature_04", State("signatureData"));
		Host.Run(3f);
		Assert.Equal(30, Said);
		Host.Hold(F("down"), 1.8f);
		Host.Run(3f);
		Assert.Contains("victory", Host.Log);
		Assert.Equal(130, Said);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MapCompassTurnsShipGoesCellsInOrderWrongCellResets ()
	{
		Play(2, "S1E2_minigame_map", root => {
			S1E2_minigame_map m = root.AddComponent<S1E2_minigame_map>();
			m.compass = Button("compass", root, "compass", -1.5f, 1);
			m.compassShadow = Loader.Make("compassShadow", root);
			GameObject grid = Loader.Make("grid", root);
			// Cell 0 sits at (−1.5, −1). Cells 1 to 6 sit at x = i·0.4 − 1.5 (−1.1 to 0.9), at y
			// −0.6 for odd i and −1 for even i. The ship starts at (−1.363, −0.794), 0.137 right
			// of cell 0.
			m.startCell = Button("cell_0", grid, "cell", -1.5f, -1);
			for (int i = 1; i <= 6; i++) Button("cell_" + i, grid, "cell", i * 0.4f - 1.5f, i % 2 * 0.4f - 1);
			m.ship = Button("ship", root, "ship", -1.363f, -0.794f);
		}, On("USE", "S1E2_minigame_map_wrong", 31), On("USE", "S1E2_minigame_map_victory", 131));
		GameObject ship = F("ship");
		Vector3 start = ship.transform.position;
		// One compass click is expected to turn it to 315° about z.
		Host.Click(F("compass"));
		Assert.Equal(315f, F("compass").transform.eulerAngles.z);
		Host.Click(ship);
		Host.Click(F("cell_1"));
		Assert.Equal(F("cell_1").transform.position.x, ship.transform.position.x, 3);
		// A second click on cell 1 leaves the ship 0.137 right of the cell's x, the same offset it
		// had from cell 0 at the start.
		Host.Click(F("cell_1"));
		Assert.Equal(F("cell_1").transform.position.x + 0.137f, ship.transform.position.x, 3);
		Host.Run(0.5f);
		// Cell 3, out of order, logs "not ok". A second later the wrong line (31) has run and the
		// ship is back at its starting y.
		Host.Click(F("cell_3"));
		Assert.Contains("not ok", Host.Log);
		Host.Run(1f);
		Assert.Equal(31, Said);
		Assert.Equal(start.y, ship.transform.position.y, 3);
		Host.Click(F("cell_1"));
		// Cells 1 to 6 clicked in order, half a second apart, win (131).
		for (int i = 1; i <= 6; i++) { Host.Click(F("cell_" + i)); Host.Run(0.5f); }
		Assert.Equal(131, Said);
		Assert.Empty(Host.Errors);
	}
}
