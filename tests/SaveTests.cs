// Saves, options and bought episodes kept on disc, read back through the game.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveTests
{
	/// <summary>
	/// A shorthand for engine.Instance.
	/// </summary>
	static engine E { get { return engine.Instance; } }

	static void Lab ()
	{
		// Lab must be called again after each boot, before S1E1_lab is loaded, so the scene still
		// has a door object that starts "closed".
		Loader.Scenes["S1E1_lab"] = () => { Loader.Room(); Loader.SceneObject("S1E1_lab_door", new Vector3(1, 0, 0), "closed"); };
	}

	[Fact]
	public void AGameSavedToSlot2ComesBackAtTheNextStartAndAnEmptySlotChangesNothing ()
	{
		string data = Game.NewDataPath();
		Game.Boot(null, data);
		Lab();
		E.startNewGame(1);
		Host.Run(0.1f);
		E.changeScene("S1E1_lab");
		Host.Run(0.1f);
		// Each command changes one piece of state that is checked after reload: the door state, a
		// global, the inventory, the task list and the music.
		E.debugAction("CHANGE_STATE(S1E1_lab_door=open),SETGLOBAL(S1E1_LAB_LIGHT=2),TAKE(inv_screwdriver),TASK_SET(3),MUSIC_PLAY(lab_music)");
		Host.Run(1f);
		// The taken-item popup is dismissed first, so the pause click is not blocked by it.
		Assert.True(Host.Click(game_interface.Instance.itemTaken));
		Host.Run(1f);
		Assert.True(Host.Click(GameObject.Find("pause_button")));
		Host.Run(0.2f);
		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
		// The slot is written from the main menu, which is why previousScene later reads
		// "main_menu".
		E.saveGameToDisc(2);

		Game.Boot(null, data);
		Lab();
		// Slot 3 was never written. The load logs "empty file", launches nothing and leaves the
		// global at its fresh value of 0.
		E.loadGameFromDisc(3);
		Host.Run(0.2f);
		Assert.Contains("empty file", Host.Log);
		Assert.False(E.gameLaunched);
		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
		Assert.Equal(0, E.globalQuestVariables[engine.S1E1_LAB_LIGHT]);

		// Loading slot 2 restores every change made before the save, including the door animation
		// and the playing lab music.
		E.loadGameFromDisc(2);
		Host.Run(0.2f);
		Assert.Equal("S1E1_lab", SceneManager.GetActiveScene().name);
		Assert.Equal("main_menu", E.previousScene);
		Assert.Equal(2, E.globalQuestVariables[engine.S1E1_LAB_LIGHT]);
		Assert.Equal(1, E.globalQuestVariables[engine.CURRENT_EPISODE]);
		Assert.Contains("3", game_interface.Instance.tasks);
		Assert.Contains(game_interface.Instance.inventory, i => i != null && i.GetComponent<inventory_object>().sceneObjectName == "inv_screwdriver");
		Assert.True(GameObject.Find("sound_lab_music").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("open", GameObject.Find("S1E1_lab_door").GetComponent<Animator>().stateName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OptionsAndAnEpisodeBoughtOnThisDeviceComeBackAtTheNextStart ()
	{
		string data = Game.NewDataPath();
		// The device id is kept with the bought episode, so the same id unlocks it again and
		// another id does not.
		Action android = () => { Application.platform = RuntimePlatform.Android; SystemInfo.deviceUniqueIdentifier = "device-a"; };
		Game.Boot(android, data);
		// Only music and tips are switched off, so voice is expected to come back on.
		E.isMusicOn = false;
		E.isTipsOn = false;
		game_interface.Instance.selectedLanguage = "RU";
		E.saveOptionsToDisc();
		Assert.Equal(0, E.epsD[2]);
		// No save call follows enableEpisode, yet the next boot sees the episode bought, so the
		// purchase is written to disc without one.
		Loader.root.GetComponent<eps>().enableEpisode(2);

		Game.Boot(android, data);
		Assert.False(E.isMusicOn);
		Assert.False(E.isTipsOn);
		Assert.True(E.isVoiceOn);
		Assert.Equal("RU", game_interface.Instance.selectedLanguage);
		// The menu music stays silent because music was saved as off.
		Assert.False(E.menuMusic.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1, E.epsD[2]);
		// Only episode 2 was enabled, and episode 1 stays locked.
		Assert.Equal(0, E.epsD[1]);

		Game.Boot(() => { android(); SystemInfo.deviceUniqueIdentifier = "device-b"; }, data);
		Assert.Equal(0, E.epsD[2]);
		Assert.Empty(Host.Errors);
	}
}
