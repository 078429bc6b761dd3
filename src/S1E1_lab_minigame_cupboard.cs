/*
 * Drives a drawer cupboard: each click hides all drawers, shows the clicked one, places its item
 * (or the placeholder) beside it and passes that item to the game interface.
 */
using UnityEngine;

public class S1E1_lab_minigame_cupboard : MonoBehaviour {
	public GameObject drawers;
	public GameObject drawerDummy;
	public GameObject drawerConnector;
	public GameObject drawerA6;
	public GameObject drawerF5;

	// Use this for initialization
	void Start () {
		closeAllDrawers ();
	}

	public void checkButton (GameObject buttonType) {	
		// Clicks are ignored while the interface is open, an item is held or one is heading to the
		// interface.
		if (game_interface.Instance.isInterfaceOpened)		return;
		if (game_interface.Instance.itemTaken.activeSelf)	return;
		if (game_interface.Instance.objectGoesToInterface)	return;

		closeAllDrawers ();
		buttonType.GetComponent<Animator>().Play ("normal");

		// Unnamed drawers reveal the placeholder.
		GameObject itemInDrawer = drawerDummy;
		if (buttonType.name == "S1E1_lab_minigame_cupboard_drawer_connector_null")	itemInDrawer = drawerConnector;
		if (buttonType.name == "S1E1_lab_minigame_cupboard_drawer_a6")	itemInDrawer = drawerA6;
		if (buttonType.name == "S1E1_lab_minigame_cupboard_drawer_f5")	itemInDrawer = drawerF5;
		itemInDrawer.transform.position = new Vector3 (buttonType.transform.position.x, buttonType.transform.position.y + 0.7f, buttonType.transform.position.z);
		// The item goes 0.7 above the drawer, or 0.7 below when the drawer sits above y 0.5; for
		// example, y 0.8 puts it at 0.1.
		if (buttonType.transform.position.y > 0.5f)	itemInDrawer.transform.position = new Vector3 (buttonType.transform.position.x, buttonType.transform.position.y - 0.7f, buttonType.transform.position.z);
		
		game_interface.Instance.scene_object_clicked (itemInDrawer);
		engine.Instance.playSoundByID ("open_case");
	}

	void closeAllDrawers () {
		for (int i = 0; i < drawers.transform.childCount; i++)
			drawers.transform.GetChild(i).GetComponent<Animator>().Play ("invisibleButUsable");
	}
}
