// Sounds and music.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundTests
{
	/// <summary>
	/// Gives the index of the first source that is playing, or -1 when none is.
	/// </summary>
	static int Playing (GameObject go) { return Array.FindIndex(go.GetComponents<AudioSource>(), s => s.isPlaying); }

	static GameObject Sounds (string name, int count)
	{
		// The object is named without a prefix and gets count AudioSources. A sound whose name
		// matches such an object plays on its sources.
		GameObject go = Loader.Make(name, null);
		for (int i = 0; i < count; i++) go.AddComponent<AudioSource>();
		return go;
	}

	[Fact]
	public void ASceneSoundPlaysItsOwnSourcesWithoutRepeatOrInOrderAndANewSoundObjectEndsUnlessItLoops ()
	{
		Game.Boot();
		GameObject door = null, beep = null, steps = null;
		Loader.Scenes["S1E1_lab"] = () => {
			Loader.Room();
			door = Sounds("door", 1);
			beep = Sounds("beep", 3);
			steps = Sounds("steps", 3);
			steps.AddComponent<randomizeSound>().playInOrder = true;
		};
		SceneManager.LoadScene("S1E1_lab");
		Host.Run(0.1f);

		engine.Instance.debugAction("SOUND_PLAY(door)");
		Assert.True(door.GetComponent<AudioSource>().isPlaying);
		// The scene has a "door" object, so no separate "sound_door" object is created.
		Assert.Null(GameObject.Find("sound_door"));

		// The loop starts at -1, so the first play may pick any source. Over 20 plays, no two in a
		// row pick the same source.
		int last = -1;
		for (int i = 0; i < 20; i++) {
			engine.Instance.debugAction("SOUND_PLAY(beep)");
			Assert.NotEqual(last, Playing(beep));
			last = Playing(beep);
		}
		for (int i = 0; i < 4; i++) {
			engine.Instance.debugAction("SOUND_PLAY(steps)");
			// The order starts from index 1: (i + 1) % 3 gives 1, 2, 0, 1 over the four plays.
			Assert.Equal((i + 1) % 3, Playing(steps));
		}

		// Neither name has a scene object, so each plays on a new "sound_" object. The click's
		// object is gone between 4.9 and 5.1 seconds.
		engine.Instance.debugAction("SOUND_PLAY(click),SOUND_PLAY(engine_loop)");
		Host.Run(4.9f);
		Assert.NotNull(GameObject.Find("sound_click"));
		Host.Run(0.2f);
		Assert.Null(GameObject.Find("sound_click"));
		// After 60 seconds the looping sound still exists with loop set.
		Host.Run(60f);
		Assert.True(GameObject.Find("sound_engine_loop").GetComponent<AudioSource>().loop);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MusicIsQuieterInTheMenuBackInTheGameAndFadesOutWhenStopped ()
	{
		Game.Boot();
		engine.Instance.startNewGame(1);
		Host.Run(0.1f);
		engine.Instance.debugAction("MUSIC_PLAY(lab_music)");
		AudioSource music = GameObject.Find("sound_lab_music").GetComponent<AudioSource>();
		// Music started in a game is marked as not main-menu music.
		Assert.False(music.GetComponent<isMusic>().isMainMenu);

		Assert.True(Host.Click(GameObject.Find("pause_button")));
		Host.Run(0.2f);
		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
		// In the menu the game music is turned down below half volume, and Continue puts it back
		// at 1.
		Assert.True(music.volume < 0.5f);
		Assert.True(Host.Click(GameObject.Find("button_continue_game")));
		Host.Run(0.2f);
		Assert.Equal(1f, music.volume);
		// Continue does not add a second music object.
		Assert.Single(engine.Instance.soundContainer.GetComponentsInChildren<isMusic>());

		// music off in the pause ends the game's music too; on again, Continue brings it back at full volume
		foreach (bool on in new[] { false, true }) {
			// Each pass toggles option_music once. The 0.6 second runs let each screen change
			// finish, so the first pass ends with no music and the second with one music object.
			foreach (string b in new[] { "pause_button", "button_options", "option_music", "button_back", "button_continue_game" }) {
				Assert.True(Host.Click(GameObject.Find(b)), b);
				Host.Run(0.6f);
			}
			Assert.Equal(on ? 1 : 0, engine.Instance.soundContainer.GetComponentsInChildren<isMusic>().Length);
		}
		// The music object is found again because turning music back on recreated it.
		music = GameObject.Find("sound_lab_music").GetComponent<AudioSource>();
		Assert.Equal(1f, music.volume);

		engine.Instance.debugAction("MUSIC_STOP(lab_music)");
		Host.Run(0.5f);
		// Stopping fades the volume: after 0.5 seconds it is part way down, and after 1.1 seconds
		// the object is gone.
		Assert.InRange(music.volume, 0.1f, 0.9f);
		Host.Run(0.6f);
		Assert.Null(GameObject.Find("sound_lab_music"));

		engine.Instance.debugAction("MUSIC_PLAY(lab_music),MUSIC_STOP(ALL)");
		// MUSIC_STOP(ALL) clears currentMusic at once, before any frame runs, and the music
		// objects fade out within 1.1 seconds.
		Assert.Equal(string.Empty, engine.Instance.currentMusic);
		Host.Run(1.1f);
		Assert.Empty(engine.Instance.soundContainer.GetComponentsInChildren<isMusic>());
		Assert.Empty(Host.Errors);
	}
}
