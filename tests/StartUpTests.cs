/*
 * Boots the game under a Russian system language and checks the main menu scene, its playing
 * music, the "RU" language choice, and one game minute counted per sixty seconds run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartUpTests
{
	[Fact]
	public void BootsToTheMainMenuWithMusicAndCountsGameMinutes ()
	{
		Game.Boot(() => Application.systemLanguage = SystemLanguage.Russian);

		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
		Assert.NotNull(GameObject.Find("scene_mainmenu"));
		Assert.True(engine.Instance.menuMusic.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("RU", game_interface.Instance.selectedLanguage);
		Host.Run(60f);
		Assert.Equal(1, engine.Instance.gameTime);
		Assert.Empty(Host.Errors);
	}
}
