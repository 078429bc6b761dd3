/*
 * Checks dialog subtitles: how intercom phrases are wrapped and coloured, clicking through them to
 * the end and the quest variable set afterwards, text objects filled by ID and updated on a
 * language switch, and the robots' talk animations, faces and sounds on Android.
 */
using UnityEngine;
using Xunit;

public class TextTests
{
	[Fact]
	public void ADialogWithASpeakerTypeIsShownWrappedPhraseByPhraseAndEnds ()
	{
		Game.Boot(() => Application.systemLanguage = SystemLanguage.English);
		engine.Instance.startNewGame(1);
		Host.Run(0.1f);
		GameObject subtitles = game_interface.Instance.subtitles;

		// the lab terminal's intercom test: two phrases of the intercom, the first longer than a line
		engine.Instance.checkAction("USE", "S1E1_lab_intercom_test_from_hanged_terminal");
		string first = subtitles.GetComponent<TextMesh>().text;
		// The phrase is broken at spaces into lines; a word that would make a line too long starts
		// the next one.
		Assert.Equal("Attention, crew: this is a\ntest of the ship intercom. Do\nnot panic.", first);
		// The first child keeps a copy of the same text.
		Assert.Equal(first, subtitles.transform.GetChild(0).GetComponent<TextMesh>().text);
		Assert.Equal(new Color(0.7f, 0.83f, 1), subtitles.GetComponent<TextMesh>().color);
		Assert.True(game_interface.Instance.textOnScreen);

		Host.Click(subtitles);
		Assert.Equal("Test complete.", subtitles.GetComponent<TextMesh>().text);
		Assert.True(game_interface.Instance.textOnScreen);

		Host.Click(subtitles);
		Assert.False(game_interface.Instance.textOnScreen);
		// Once the last phrase is clicked away, no text is on screen and the subtitles are moved
		// down to y = -100.
		Assert.Equal(-100, subtitles.transform.position.y);
		Assert.Equal(1, engine.Instance.globalQuestVariables[engine.S1E1_ALLOWED]);	// the dialog over, its AFTER action ran
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TextObjectsTakeTheirTextAndFollowTheLanguage ()
	{
		Game.Boot(() => Application.systemLanguage = SystemLanguage.English);
		GameObject known = Loader.Text("inv_donut", null);
		GameObject unknown = Loader.Text("no_such_text", null);
		foreach (GameObject go in new[] { known, unknown }) go.AddComponent<textIngame>().assignText = true;
		Host.Frame();
		Assert.Equal("Donut", known.GetComponent<TextMesh>().text);
		// An ID with no text shows "not_found" instead of the ID.
		Assert.Equal("not_found", unknown.GetComponent<TextMesh>().text);

		game_interface.Instance.reloadLanguage("RU");
		// The language switch updates existing texts, their child copies and the loading text
		// without another frame.
		Assert.Equal("Пончик", known.GetComponent<TextMesh>().text);
		Assert.Equal("Пончик", known.transform.GetChild(0).GetComponent<TextMesh>().text);
		Assert.Equal("Загрузка...", game_interface.Instance.loadingText.GetComponent<TextMesh>().text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EmotionsShowOnOddyAndBartonAndClickReadsTapOnAndroid ()
	{
		// With the platform set to Android, the expected phrase says "Tap".
		Game.Boot(() => { Application.systemLanguage = SystemLanguage.English; Application.platform = RuntimePlatform.Android; });
		engine.Instance.startNewGame(1);
		Host.Run(0.1f);
		new GameObject("robot_barton");
		GameObject barton = new GameObject("char_barton");
		barton.AddComponent<Animator>();
		GameObject face = new GameObject("barton_emotions");
		face.AddComponent<Animator>();
		face.AddComponent<bartonEmotions>();
		TextMesh text = game_interface.Instance.subtitles.GetComponent<TextMesh>();

		engine.Instance.checkAction("USE", "S1E1_intercom_no_more_jokes");
		Assert.Equal("No more intercom jokes, Oddy.", text.text);
		Assert.Equal("char_barton_talk", barton.GetComponent<Animator>().stateName);
		Assert.Equal("barton_angry", face.GetComponent<Animator>().stateName);
		Assert.NotNull(GameObject.Find("sound_robot_talk"));
		// This click dismisses the first phrase before the next action starts.
		Host.Click(game_interface.Instance.subtitles);

		engine.Instance.checkAction("TALK", "S1E1_lab_pins_nofan");
		Assert.Equal("The fan is missing. Tap\naround to find one.", text.text);
		Assert.Equal("sad", GameObject.Find("oddy_face").GetComponent<Animator>().stateName);
		Assert.NotNull(GameObject.Find("sound_oddy_talk"));
		Assert.Empty(Host.Errors);
	}
}
