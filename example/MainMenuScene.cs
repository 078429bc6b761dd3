// The main_menu scene, as the Unity editor would hold it: scene data, not game logic.
using UnityEngine;

public static class MainMenuScene
{
	public static void Build ()
	{
		new GameObject("objects");
		GameObject menu = new GameObject("scene_mainmenu");
		menu.AddComponent<mainmenu>();
	}
}
