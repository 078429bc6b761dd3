// Unity's part, as the game's first scene holds it: the loader scene's persistent root object with every
// inspector field set, and the scenes built when SceneManager.sceneLoaded says one has loaded.
// This is scene data (what the Unity editor would hold), not game logic.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's starting objects in code: a persistent "engine" root holding the game's
/// components, camera, audio objects, prefabs and the whole interface tree. Boot must run first. It
/// registers the sceneLoaded handler, so each scene loaded afterwards is built by its entry in
/// Scenes, or by Room when it has none. Make, Text and Button are the shared helpers that Boot,
/// Room and MainMenuScene use to create named objects with components. SceneObject places an object
/// under the "objects" object that Room or a scene builder has already created.
/// </summary>
public static class Loader
{
	/// <summary>
	/// Set by Boot to the object it builds and returns; null until Boot runs.
	/// </summary>
	public static GameObject root;

	/// <summary>Builders of the scenes by name; a scene with none gets a plain room (Room).</summary>
	public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

	/// <summary>The inventory items (prefab names) the loader scene holds.</summary>
	public static readonly string[] Items = {
		"inv_screwdriver", "inv_nippers", "inv_connector", "inv_chip_a6", "inv_chip_f5",
		"inv_microscrew", "inv_card", "inv_gameboy", "inv_donut", "rubber_duck_inv"
	};

	/// <summary>Builds the loader scene (its objects awake) and hands the scenes' loading on to their builders.</summary>
	public static GameObject Boot ()
	{
		// Clearing first leaves only the builders registered here in the table.
		Scenes.Clear();
		Scenes["main_menu"] = MainMenuScene.Build;
		// The handler reads Scenes when each load happens, so "main_menu" runs MainMenuScene.Build
		// and any other name gets Room; builders added after Boot still take effect.
		SceneManager.sceneLoaded += (scene, mode) => {
			Action build;
			if (Scenes.TryGetValue(scene.name, out build)) build(); else Room();
		};
		Application.bundleIdentifier = "com.talrinix.game.free.odysseus1";

		root = new GameObject("engine");
		// The root stays inactive while it is filled, so none of its components wakes until every
		// field below is set; the SetActive(true) at the end of Boot wakes them together.
		root.SetActive(false);
		engine e = root.AddComponent<engine>();
		root.AddComponent<soundManager>();
		root.AddComponent<setSubtitles>();
		root.AddComponent<eps>();
		root.AddComponent<socialServices>();
		game_interface gi = root.AddComponent<game_interface>();
		root.AddComponent<textBase>();
		specialMode sm = root.AddComponent<specialMode>();

		// The camera is a child of root, so it persists with it. An orthographic size of 1.8 makes
		// the view 3.6 units high, which at 16:9 is 6.4 wide, the size of the subtitles collider
		// below.
		GameObject cam = Make("Main Camera", root, typeof(Camera));
		cam.GetComponent<Camera>().orthographicSize = 1.8f;
		cam.transform.position = new Vector3(0, 0, -10);

		e.rootObj = root;
		e.isMusicOn = true;
		e.coffeeCheck = new bool[120];
		// Resources.Load returns null for a missing asset, and the cast then stores null in that
		// slot.
		e.logicScript[0] = (TextAsset)Resources.Load("logic/episode1");
		e.logicScript[1] = (TextAsset)Resources.Load("logic/episode2_1");
		e.logicScript[2] = (TextAsset)Resources.Load("logic/episode2_2");
		e.logicScript[3] = (TextAsset)Resources.Load("logic/common");
		e.logicScript[4] = (TextAsset)Resources.Load("logic/episode9");
		// Each object carrying this destroySound removes itself 5 seconds after its Start.
		e.soundObject = Host.Prefab("soundObject");
		e.soundObject.AddComponent<AudioSource>();
		e.soundObject.AddComponent<destroySound>().destroyTime = 5;
		e.musicObject = Host.Prefab("musicObject");
		e.musicObject.AddComponent<AudioSource>().loop = true;
		e.soundContainer = Make("sounds", root);
		e.menuMusic = Make("menu_music", root, typeof(AudioSource));
		e.menuMusic.GetComponent<AudioSource>().loop = true;
		e.msgWindow = Host.Prefab("msgWindow");
		e.msgWindow.AddComponent<SpriteRenderer>();
		// The 4 by 2 collider and buttonHandler make the window clickable; Text adds msgText with
		// its shadow child.
		e.msgWindow.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
		e.msgWindow.AddComponent<buttonHandler>();
		Text("msgText", e.msgWindow);
		e.textToVoice = Make("voice", root, typeof(TestVoice));
		// The three voice AudioSources are children of the voice object and are handed to
		// specialMode.
		sm.ASDefault = Make("voice_default", e.textToVoice, typeof(AudioSource)).GetComponent<AudioSource>();
		sm.ASBarton = Make("voice_barton", e.textToVoice, typeof(AudioSource)).GetComponent<AudioSource>();
		sm.ASComputer = Make("voice_computer", e.textToVoice, typeof(AudioSource)).GetComponent<AudioSource>();
		e.SteamObj = Make("steam", root, typeof(SteamManager), typeof(steamScript));
		Make("Facebook", root, typeof(facebookInit));
		Make("AppsFlyer", root, typeof(appsFlyer));

		// the interface: it follows the camera; the inventory bar sits in screenShift
		GameObject ui = Make("interface", root);
		GameObject shift = Make("screenShift", ui);
		gi.screenShiftObject = shift;
		gi.inventoryObject = Make("inventory", shift, typeof(Animator));
		// Setting position is in world space; every parent here sits at the origin, so it equals
		// the local position. Inventory controls form a right column at x 2.9 and the pause, help
		// and hint buttons a left column at x -2.9, 0.4 apart.
		Make("inventory_back_square", gi.inventoryObject, typeof(SpriteRenderer)).transform.position = new Vector3(2.9f, 0, 0);
		Button("inventory_button_up", gi.inventoryObject, string.Empty).transform.position = new Vector3(2.9f, 1.5f, 0);
		Button("inventory_button_down", gi.inventoryObject, string.Empty).transform.position = new Vector3(2.9f, -1.5f, 0);
		Button("pause_button", shift, string.Empty).transform.position = new Vector3(-2.9f, 1.5f, 0);
		gi.tips_button = Make("tips", shift);
		Button("help_button", gi.tips_button, string.Empty).transform.position = new Vector3(-2.9f, 1.1f, 0);
		Button("hint_button", shift, string.Empty).transform.position = new Vector3(-2.9f, 0.7f, 0);
		gi.inventory_item_active = Make("inventory_item_active", shift, typeof(SpriteRenderer));
		gi.holdInventoryBar = Make("holdInventoryBar", shift, typeof(Animator));
		gi.task = Make("task", shift, typeof(Animator));
		Text("task_text", gi.task);
		Make("task_new", gi.task);
		Make("task_complete", gi.task);
		Make("task_flashback", gi.task);

		gi.actionInterface = Make("actionInterface", ui, typeof(SpriteRenderer), typeof(Animator));
		gi.actionInterface.GetComponent<SpriteRenderer>().size = new Vector3(1.2f, 0.5f, 0);
		// At y -300 the action interface lies far below the 3.6-high view, so it stays off screen
		// until it is moved.
		gi.actionInterface.transform.position = new Vector3(0, -300, 0);
		gi.actionInterface_objectName = Text("actionInterface_objectName", gi.actionInterface);
		// These three use localPosition, so they sit 0.4 apart around wherever actionInterface is
		// moved; LOOK, USE and TALK are their buttonType values.
		Button("action_interface_look", gi.actionInterface, "LOOK").transform.localPosition = new Vector3(-0.4f, 0, 0);
		Button("action_interface_use", gi.actionInterface, "USE").transform.localPosition = new Vector3(0, 0, 0);
		gi.talkIcon = Button("action_interface_talk", gi.actionInterface, "TALK");
		gi.talkIcon.transform.localPosition = new Vector3(0.4f, 0, 0);

		gi.subtitles = Text("subtitles", ui);
		gi.subtitles.transform.position = new Vector3(0, -100, 0);
		// The collider covers the whole view, so once the subtitles are moved into view, a click
		// anywhere on screen reaches them.
		gi.subtitles.AddComponent<BoxCollider2D>().size = new Vector2(6.4f, 3.6f);
		gi.subtitles.AddComponent<buttonHandler>();
		Make("subtitles_back", gi.subtitles, typeof(SpriteRenderer));
		gi.onMouseName = Text("onMouseName", ui);
		// scene_object.OnMouseExit parks this label back at (0, -100) in the same way.
		gi.onMouseName.transform.position = new Vector3(0, -100, 0);
		gi.itemTaken = Make("itemTaken", ui, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(buttonHandler));
		gi.itemTaken.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
		Text("takenObjectName", gi.itemTaken).transform.localPosition = new Vector3(0, -0.6f, 0);
		// textIngame uses the object's name as its text id, so the parent and its same-named child
		// show the same text; assignText makes each fill itself in Start.
		gi.loadingText = Make("loading_text", ui, typeof(TextMesh), typeof(MeshRenderer), typeof(textIngame));
		Make("loading_text", gi.loadingText, typeof(TextMesh), typeof(MeshRenderer), typeof(textIngame));
		gi.loadingText.GetComponent<textIngame>().assignText = true;
		gi.loadingText.transform.GetChild(0).GetComponent<textIngame>().assignText = true;
		gi.blackIn = Make("blackIn", ui, typeof(SpriteRenderer));
		gi.skip_button = Button("skip_intro", ui, string.Empty);
		gi.skip_button.transform.position = new Vector3(2.5f, -1.5f, 0);
		gi.skip_button.SetActive(false);
		gi.achivementBlock = Make("achivementBlock", ui, typeof(Animator));
		Text("achivementText", gi.achivementBlock);
		gi.debugField = Make("debugField", ui);
		Make("enter_debug_field", gi.debugField, typeof(InputField));
		gi.debugField.SetActive(false);
		// Blank 32 by 32 textures; changeLocationObject swaps between these two cursors on mouse
		// enter and exit.
		gi.defaultCursor = new Texture2D(32, 32) { name = "defaultCursor" };
		gi.cursorExit = new Texture2D(32, 32) { name = "cursorExit" };
		gi.mark_item = Host.Prefab("mark_item");
		gi.mark_item.AddComponent<SpriteRenderer>();
		// destroyMark removes a mark once game_interface.markedObjects is false.
		gi.mark_item.AddComponent<destroyMark>();
		gi.mark_item_on_use = Host.Prefab("mark_item_on_use");
		gi.mark_item_on_use.AddComponent<SpriteRenderer>();
		// Each name becomes an item at the same index in gi.inventoryItems, with its name as
		// sceneObjectName; for example, index 3 is "inv_chip_a6". inventoryItems needs at least 10
		// slots.
		for (int i = 0; i < Items.Length; i++)
		{
			GameObject item = Host.Prefab(Items[i]);
			item.AddComponent<SpriteRenderer>();
			item.AddComponent<BoxCollider2D>().size = new Vector2(0.35f, 0.35f);
			inventory_object io = item.AddComponent<inventory_object>();
			io.sceneObjectName = Items[i];
			// The Animator is stored here because it is added after inventory_object, whose Awake
			// reads it with GetComponent and could have run before it existed.
			io.anim = item.AddComponent<Animator>();
			gi.inventoryItems[i] = item;
		}

		root.SetActive(true);
		return root;
	}

	/// <summary>A plain room: the "objects" that the engine keeps the states of, and Oddy.</summary>
	public static void Room ()
	{
		// SceneObject finds this object by name, so a scene must create it before placing any
		// scene object.
		new GameObject("objects");
		// Oddy is kept inactive while built, so character.Awake finds his Animator and sets
		// character.Instance once he is complete.
		GameObject oddy = new GameObject("character");
		oddy.SetActive(false);
		oddy.AddComponent<SpriteRenderer>();
		oddy.AddComponent<Animator>().Play("stand");
		oddy.AddComponent<character>().oddyFace = Make("oddy_face", oddy, typeof(Animator)).GetComponent<Animator>();
		// y -0.6 is his floor height, the same height SceneObject gives a pivot.
		oddy.transform.position = new Vector3(0, -0.6f, 0);
		oddy.SetActive(true);
	}

	/// <summary>A scene object with its name, Animator (in initialState) and collider, under "objects".</summary>
	public static GameObject SceneObject (string name, Vector3 position, string initialState = "normal", bool withPivot = false)
	{
		GameObject go = new GameObject(name);
		// Inactive while built, so its components wake only after the name, state and parent are
		// set.
		go.SetActive(false);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<Animator>().Play(initialState);
		scene_object so = go.AddComponent<scene_object>();
		so.sceneObjectName = name;
		so.initialState = initialState;
		// Parenting comes before the position is set, so the object lands at the given world
		// position whatever the transform of "objects".
		go.transform.parent = GameObject.Find("objects").transform;
		go.transform.position = position;
		// The pivot takes the object's x at Oddy's floor height: position (1.2, 0.3) gives a pivot
		// at (1.2, -0.6, 0).
		if (withPivot) Make("pivot", go).transform.position = new Vector3(position.x, -0.6f, 0);
		go.SetActive(true);
		return go;
	}

	public static GameObject Make (string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps a zero local offset, so the child starts at its parent's position; a
		// null parent leaves it at the scene root. Components are added in array order, and an
		// empty list gives a bare object.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>A text object: TextMesh and renderer, with a shadow TextMesh as its first child.</summary>
	public static GameObject Text (string name, GameObject parent)
	{
		GameObject text = Make(name, parent, typeof(TextMesh), typeof(MeshRenderer));
		// The shadow is the first child, the one textIngame.assignTextNow also writes.
		Make(name + "_shadow", text, typeof(TextMesh));
		return text;
	}

	/// <summary>A clickable button (collider and buttonHandler with its buttonType) with an Animator.</summary>
	public static GameObject Button (string name, GameObject parent, string buttonType)
	{
		// buttonType is empty for most buttons and names the action for the action interface's
		// three.
		GameObject button = Make(name, parent, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(buttonHandler));
		button.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		button.GetComponent<buttonHandler>().buttonType = buttonType;
		return button;
	}
}
