// Episode purchases through the store, achievements, and the platform services.
using Facebook.Unity;
using Steamworks;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class PurchaseTests
{
	/// <summary>
	/// The product id that callEpisode(1) is expected to request and whose price is set below, so
	/// it must match what the store receives for the PurchaseAttempts check to pass.
	/// </summary>
	const string Episode1 = "com.talrinix.game.free.odysseus1.episode1";

	/// <summary>
	/// Passed to Game.Boot as its pre-start action, so the platform is already Android when the
	/// game starts up.
	/// </summary>
	static void Android () { Application.platform = RuntimePlatform.Android; }

	/// <summary>
	/// Every message check goes through the first child's TextMesh, so the exact strings asserted
	/// depend on msgWindow keeping that child order.
	/// </summary>
	static string Message () { return game_interface.Instance.msgWindow.transform.GetChild(0).GetComponent<TextMesh>().text; }

	[Fact]
	public void AnUnboughtEpisodeStaysLockedUnpaidOrWithARefusedReceiptAndItsSaveDoesNotLoad ()
	{
		// Both boots share this path, so the slot saved by the first boot is the one the second
		// boot tries to load.
		string data = Game.NewDataPath();
		// With no pre-start action the price read is the fixed "2.99 USD".
		Game.Boot(null, data);
		eps store = Loader.root.GetComponent<eps>();
		Assert.Equal("2.99 USD", store.getEpisodePrice(1));
		engine.Instance.startNewGame(1);
		Host.Run(0.1f);
		// The slot is saved while the unbought episode 1 is running, so loading it later must be
		// refused.
		engine.Instance.saveGameToDisc(1);

		Game.Boot(Android, data);
		store = Loader.root.GetComponent<eps>();
		// Facebook must be initialised before it is activated, so the order of the two calls is
		// checked, not just their presence.
		Assert.Equal(new[] { "init", "activate" }, FB.StandInCalls);
		Assert.True(AppsFlyer.StandInInitialized);
		StandInStore.SetPrice(Episode1, 1.99m, "EUR");
		// The price was set after boot and is still what getEpisodePrice returns, so the price is
		// read when asked for. The pattern allows "1.99EUR" or "1.99 EUR".
		Assert.Matches("^1.99 ?EUR$", store.getEpisodePrice(1));

		store.callEpisode(1);
		Host.Run(0.1f);
		// With no receipt the purchase is attempted once and episode 1 stays at 0.
		Assert.Equal(new[] { Episode1 }, StandInStore.PurchaseAttempts);
		Assert.Equal(0, engine.Instance.epsD[1]);

		// Here the receipt arrives but is refused. The error message appears, the episode stays
		// locked, and neither the Facebook purchase log nor AppsFlyer gets an event.
		StandInStore.DeliverReceiptForNextPurchase();
		store.callEpisode(1);
		Host.Run(0.1f);
		Assert.Equal("Store access error.\nin-app validation error", Message());
		Assert.Equal(0, engine.Instance.epsD[1]);
		Assert.Empty(FB.StandInPurchases);
		Assert.Empty(AppsFlyer.StandInEvents);

		MainMenuTests.Press("button_save_load");
		MainMenuTests.Press("button_load");
		MainMenuTests.Press("button_save_slot", 1);
		// Loading slot 1 of the still locked episode is refused with this message instead of
		// starting the game.
		Assert.StartsWith("Episode not purchased", Message());
		MainMenuTests.Press("button_back");
		MainMenuTests.Press("button_continue_game");
		// Back then Continue leaves the main menu in place with its music playing, which shows no
		// game was launched by the refused load.
		Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
		Assert.True(engine.Instance.menuMusic.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnAchievementShowsTheCoffeePopupOnceAndGoesToSteamAndToGooglePlayOnlyWhenSignedIn ()
	{
		string data = Game.NewDataPath();
		// Android and signed-in state are both set before the game starts, so Google Play
		// reporting is active from the first frame.
		Game.Boot(() => { Android(); Social.StandInSignedIn = true; }, data);
		Animator popup = game_interface.Instance.achivementBlock.GetComponent<Animator>();
		// The argument 3 maps to Steam's "ach04" and Google's "ACHIEVEMENT_ID_04", one higher than
		// the number used here.
		engine.Instance.debugAction("ACHIVEMENT(3)");
		Host.Run(0.1f);
		Assert.Equal("coffee_break_up_and_down", popup.stateName);
		Assert.Equal(textBase.Instance.getTextByID("coffee_achievement_3", 20),
			game_interface.Instance.achivementBlock.transform.GetChild(0).GetComponent<TextMesh>().text);
		Assert.Equal(new[] { "odysseus_S1E1_ach04" }, SteamUserStats.StandInAchievements);
		// Google Play gets the achievement as 100 percent progress.
		Assert.Equal(100.0, Social.StandInAchievements["ACHIEVEMENT_ID_04"]);
		Assert.True(GooglePlayGames.PlayGamesPlatform.StandInActivated);

		// next boot: kept on disc, no popup again; signed out, Google Play hears nothing
		Game.Boot(Android, data);
		popup = game_interface.Instance.achivementBlock.GetComponent<Animator>();
		// The shown-flag for achievement 3 is read back from disc, which is what keeps the popup
		// from playing a second time.
		Assert.True(engine.Instance.coffeeCheck[3]);
		engine.Instance.debugAction("ACHIVEMENT(3)");
		Host.Run(0.1f);
		Assert.NotEqual("coffee_break_up_and_down", popup.stateName);
		// Steam still holds only the single entry, so the repeat adds no second one.
		Assert.Equal(new[] { "odysseus_S1E1_ach04" }, SteamUserStats.StandInAchievements);
		// This boot leaves the player signed out, so nothing reaches Google Play.
		Assert.Empty(Social.StandInAchievements);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheShareButtonAtAnEpisodesEndOpensTheFacebookFeedWithTheTextsAndMinutes ()
	{
		Game.Boot();
		GameObject share = null;
		// The end scene is built here. The collider lets Host.Click hit the share button.
		Loader.Scenes["S1E1_end"] = () => {
			Loader.Room();
			share = Loader.Make("fb_share", null, typeof(BoxCollider2D), typeof(buttonHandler), typeof(FacebookShareScore));
		};
		// The 120 seconds of play run here show up as " 2" at the end of the expected description.
		Host.Run(120f);
		SceneManager.LoadScene("S1E1_end");
		Host.Run(0.1f);
		Assert.True(Host.Click(share));
		// Exactly one URL is opened per click.
		string url = Assert.Single(Application.OpenedURLs);
		Assert.StartsWith("http://www.facebook.com/dialog/feed?app_id=", url);
		// The expected texts encode only spaces as %20, matching how the URL is checked.
		string name = textBase.Instance.getTextByID("fb_share_name", 30).Replace(" ", "%20");
		string desc = (textBase.Instance.getTextByID("fb_share_desc", 30) + " 2").Replace(" ", "%20");
		Assert.Contains("&name=" + name + "&caption=", url);
		Assert.Contains("&description=" + desc + "&redirect_uri=", url);
		Assert.Empty(Host.Errors);
	}
}
