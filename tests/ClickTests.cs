// Clicks: scene objects, items, exits and buttons, as the player gives them.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ClickTests
{
	static game_interface gi { get { return game_interface.Instance; } }

	static string Text (GameObject go) { return go.GetComponent<TextMesh>().text; }

	// the actions that take count items, the loader's items in turn
	static string Take (int count) { return string.Join(",", Enumerable.Range(0, count).Select(i => "TAKE(" + Loader.Items[i % Loader.Items.Length] + ")")); }

	[Fact]
	public void TakesAnItemAndUsesItOnAnObject ()
	{
		Quest.Start(Quest.Line("USE", "box", "TAKE(inv_donut)") + Quest.Line("LOOK", "shelf", "TALK(default_look^dialogSet^1)")
			+ Quest.Line("USEON", "shelf", "TALK(default_useon^dialogSet^1)", "inv_donut=inhand"));
		// Hovering the box is expected to lift the name label to y 0 with the box's text. Hovering
		// nothing parks it back at y -100.
		Host.Hover(Game.Find("box"));
		Assert.Equal(0f, gi.onMouseName.transform.position.y);
		Assert.Equal(textBase.Instance.getTextByID("box"), Text(gi.onMouseName));
		Host.Hover(null);
		Assert.Equal(-100f, gi.onMouseName.transform.position.y);

		// Use on the box runs TAKE at once, so the taken-item popup is active with no run in
		// between. Clicking it and a second of play put the donut in slot 0, parented to the
		// inventory bar.
		Quest.Choose("box", "use");
		Assert.True(gi.itemTaken.activeSelf);
		Host.Click(gi.itemTaken);
		Host.Run(1f);
		GameObject donut = gi.inventory[0];
		Assert.False(gi.itemTaken.activeSelf);
		Assert.Same(gi.inventoryObject.transform, donut.transform.parent);

		// an item clicked mid-walk stops Oddy: the look is dropped; the item is selected and follows the mouse
		Quest.Choose("shelf", "look");
		// Half a second into the walk toward the shelf at x 2.5, Oddy is between x 0.5 and 1.5.
		// The Run(2f) that follows is long enough to reach the shelf, so his staying in that range
		// shows that the item click stopped him.
		Host.Run(0.5f);
		Host.Click(donut);
		// With the mouse at screen (640, 360), the selected item is expected at world x 0.
		Host.MouseAt(new Vector3(640, 360, 0));
		Host.Run(2f);
		Assert.False(Quest.Ran("TALK(default_look^dialogSet^1)"));
		Assert.InRange(character.Instance.transform.position.x, 0.5f, 1.5f);
		Assert.True(gi.inventoryObjectSelected);
		Assert.Equal(0f, gi.selectedInvItem.transform.position.x, 3);

		// With the donut selected, a click on the shelf walks Oddy there and runs the USEON line
		// on arrival, which also ends the selection. The subtitle click and the short run clear
		// the phrase before the next step.
		Host.Click(Game.Find("shelf"));
		Host.Run(1.5f);
		Assert.True(Quest.Ran("TALK(default_useon^dialogSet^1)"));
		Assert.False(gi.inventoryObjectSelected);
		Host.Click(gi.subtitles);
		Host.Run(0.2f);

		// held: its action interface opens; the right button cancels
		Host.Hold(donut, 1.2f);
		// -300 is the action interface's hidden y, so any other y means it opened for the held
		// donut, titled with the donut's name.
		Assert.Equal(textBase.Instance.getTextByID("inv_donut"), Text(gi.actionInterface_objectName));
		Assert.NotEqual(-300f, gi.actionInterface.transform.position.y);
		Host.RightClick();
		Assert.False(gi.inventoryObjectSelected);
		Assert.Equal(-300f, gi.actionInterface.transform.position.y);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NineItemsScrollToASecondPageByArrowAndWheel ()
	{
		// Nine items need a second page. The down arrow moves the offset to 7, puts item 8 at the
		// back square's x plus 0.008 and parks item 0 at x -100. Wheel 1 goes back to offset 0 and
		// wheel -1 forward to 7 again.
		Quest.Start(Quest.Line("USE", "box", Take(9)));
		Quest.Choose("box", "use");
		Host.Click(gi.itemTaken);
		float bar = GameObject.Find("inventory_back_square").transform.position.x + 0.008f;

		Host.Click(GameObject.Find("inventory_button_down"));
		Assert.Equal(7, gi.currentInventoryOffset);
		Assert.Equal(bar, gi.inventory[8].transform.position.x, 3);
		Assert.Equal(-100f, gi.inventory[0].transform.position.x);
		Host.Wheel(1);
		Assert.Equal(0, gi.currentInventoryOffset);
		Assert.Equal(bar, gi.inventory[0].transform.position.x, 3);
		Host.Wheel(-1);
		Assert.Equal(7, gi.currentInventoryOffset);
		Host.Click(GameObject.Find("inventory_button_up"));
		Assert.Equal(0, gi.currentInventoryOffset);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FourteenItemsGoBackToTheirLastPageAndAFifteenthOpensAThird ()
	{
		// The first step shows the up arrow wrapping from the first page to the last. A fifteenth
		// item, taken at the shelf after a 3 s walk, makes a third page. The wheel is then
		// expected at offset 14, with item 14 at the back square's x plus 0.008.
		Quest.Start(Quest.Line("USE", "box", Take(14)) + Quest.Line("USE", "shelf", "TAKE(inv_card)"));
		Quest.Choose("box", "use");
		Host.Click(gi.itemTaken);
		Host.Click(GameObject.Find("inventory_button_up"));
		Assert.Equal(7, gi.currentInventoryOffset);	// items 7..13, not an empty page
		Quest.Choose("shelf", "use");
		Host.Run(3f);
		Host.Click(gi.itemTaken);
		Host.Wheel(1);
		Assert.Equal(14, gi.currentInventoryOffset);
		Assert.Equal(GameObject.Find("inventory_back_square").transform.position.x + 0.008f, gi.inventory[14].transform.position.x, 3);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnExitChangesTheSceneAndTheItemGoesAlong ()
	{
		// The door gets a change-location component and a pivot child at y -0.6. The corridor
		// scene holds only an "objects" root.
		Quest.Start(Quest.Line("USE", "box", "TAKE(inv_donut)") + Quest.Line("USE", "door", "CHANGE_SCENE(corridor)"), () => {
			GameObject door = Loader.Make("door", GameObject.Find("objects"), typeof(BoxCollider2D), typeof(Animator), typeof(changeLocationObject));
			door.transform.position = new Vector3(-2.5f, 0, 0);
			Loader.Make("pivot", door).transform.position = new Vector3(-2.5f, -0.6f, 0);
		});
		Loader.Scenes["corridor"] = () => new GameObject("objects");
		Quest.Choose("box", "use");
		Host.Click(gi.itemTaken);
		Host.Run(1f);
		Host.Hover(Game.Find("door"));
		// Hovering an exit is expected to swap in the exit cursor, and hovering nothing restores
		// the default one.
		Assert.Same(gi.cursorExit, Cursor.current);
		Host.Hover(null);
		Assert.Same(gi.defaultCursor, Cursor.current);

		// A second after the click the old scene is still active while Oddy walks to the door, and
		// two more seconds bring the corridor. There Oddy is expected gone while the inventory
		// still holds the donut.
		Host.Click(Game.Find("door"));
		Host.Run(1f);
		Assert.Equal("S1E1_start_cutscene_01", SceneManager.GetActiveScene().name);
		Host.Run(2f);
		Assert.Equal("corridor", SceneManager.GetActiveScene().name);
		Assert.True(character.Instance == null);
		Assert.Equal("inv_donut", gi.inventory[0].name);
		Assert.Empty(Host.Errors);
	}

	static Vector3[] Marks ()
	{
		// Collects the positions of every object named mark_item(Clone), active or not, in the
		// order FindObjectsOfTypeAll gives.
		return Object.FindObjectsOfTypeAll(typeof(GameObject)).Where(o => o.name == "mark_item(Clone)").Select(o => ((GameObject)o).transform.position).ToArray();
	}

	[Fact]
	public void TheHintButtonHeldMarksEachClickableObjectAndReleasedTheMarksGo ()
	{
		Quest.Start(string.Empty);
		Vector3[] held = null;
		// The marks are sampled 0.2 s into the 0.5 s hold, while the button is still down. They
		// are expected at the box and the shelf, in that order, and gone once Hold returns.
		Host.After(0.2f, () => held = Marks());
		Assert.True(Host.Hold(GameObject.Find("hint_button"), 0.5f));
		Assert.Equal(new[] { Game.Find("box").transform.position, Game.Find("shelf").transform.position }, held);
		Assert.Empty(Marks());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ANewTaskAndATipShowAndMouseBlockStopsClicks ()
	{
		// TASK_SET(1) with PROGRESS(0) is expected to show the task panel's child 1 and to set the
		// task text to what getTextByID returns for these arguments.
		Quest.Start(Quest.Line("USE", "box", "TASK_SET(1),PROGRESS(0)") + Quest.Line("LOOK", "box", "MOUSE_BLOCK"));
		Quest.Choose("box", "use");
		Host.Run(5f);
		Assert.True(gi.task.transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal(textBase.Instance.getTextByID("S1E1_tasks_1", 42), Text(gi.task.transform.GetChild(0).gameObject));

		// The help button says the current tip. Once that is dismissed and Oddy is back in stand,
		// a second press says it again.
		Host.Click(GameObject.Find("help_button"));
		Assert.Equal(textBase.Instance.getTextByID("nextTip_1^dialogSet^1"), Text(gi.subtitles));
		Host.Click(gi.subtitles);
		Host.Run(0.2f);
		Assert.False(gi.textOnScreen);
		Assert.Equal("stand", character.Instance.GetComponent<Animator>().stateName);
		Host.Click(GameObject.Find("help_button"));	// his phrase over, he stands and says the tip again
		Assert.True(gi.textOnScreen);
		Assert.Equal(textBase.Instance.getTextByID("nextTip_1^dialogSet^1"), Text(gi.subtitles));
		Host.Click(gi.subtitles);
		Host.Run(300f);	// five idle minutes: the end of his next phrase brings a tip
		engine.Instance.debugAction("TALK(default_look^dialogSet^1)");
		Host.Click(gi.subtitles);
		Assert.True(gi.textOnScreen);
		Host.Click(gi.subtitles);
		Host.Run(0.2f);

		// LOOK on the box runs MOUSE_BLOCK. Afterwards a click on the box opens no action
		// interface, which stays at y -300, and the help button shows no text.
		Quest.Choose("box", "look");
		Host.Run(1f);
		Host.Click(Game.Find("box"));
		Host.Click(GameObject.Find("help_button"));
		Assert.Equal(-300f, gi.actionInterface.transform.position.y);
		Assert.False(gi.textOnScreen);
		Assert.Empty(Host.Errors);
	}
}
