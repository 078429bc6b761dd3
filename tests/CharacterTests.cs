// Oddy: he walks to what the player chose, and the action runs when he arrives.
using System;
using UnityEngine;
using Xunit;

/// <summary>A new game of episode 1 whose logic is the given lines, in a room with "box" (no pivot) at x -2 and
/// "shelf" (pivot) at x 2.5; Oddy stands at x 0.</summary>
public static class Quest
{
	public static void Start (string logic, Action more = null)
	{
		Game.Boot();
		// The scene the new game opens is built here, and more adds its objects to the same room.
		Loader.Scenes["S1E1_start_cutscene_01"] = () => {
			Loader.Room();
			Loader.SceneObject("box", new Vector3(-2, 0, 0));
			Loader.SceneObject("shelf", new Vector3(2.5f, 0, 0), "normal", true);
			if (more != null) more();
		};
		engine.Instance.logicScript[0] = new TextAsset(string.Empty);
		engine.Instance.logicScript[3] = new TextAsset(logic);
		engine.Instance.startNewGame(1);
		// 0.1 s lets the new game load its first scene before the test clicks.
		Host.Run(0.1f);
	}

	public static string Line (string action, string obj, string actions, string states = "nil")
	{
		return "CONDITIONS[ACTION(" + action + "),OBJECT(" + obj + "),OBJECT_STATES(" + states + ")]|ACTIONS[" + actions + "]\n";
	}

	/// <summary>Clicks the object, then the action interface's button (look, use, talk).</summary>
	public static void Choose (string obj, string button)
	{
		Host.Click(Game.Find(obj));
		Host.Click(Game.Find("action_interface_" + button));
	}

	public static bool Ran (string action) { return Host.Log.Contains("Implement action:" + action); }
}

public class CharacterTests
{
	const string Phrase = "TALK(default_look^dialogSet^1)";

	[Fact]
	public void WalksToThePivotAndTheLookAnswersOnlyOnArrival ()
	{
		// Both lines say the same phrase, so counting its log entries tells how many looks ran.
		Quest.Start(Quest.Line("LOOK", "shelf", Phrase) + Quest.Line("LOOK", "box", Phrase));
		Animator oddy = character.Instance.GetComponent<Animator>();
		Quest.Choose("shelf", "look");
		Host.Run(0.5f);
		Assert.Equal("walk", oddy.stateName);
		// Half a second into the 2.5 walk he is expected between x 0.5 and 1.5: still walking, and
		// the look not yet run.
		Assert.InRange(oddy.transform.position.x, 0.5f, 1.5f);
		Assert.False(Quest.Ran(Phrase));

		Host.Run(1.5f);
		Assert.Equal(2.5f, oddy.transform.position.x, 3);
		Assert.True(Quest.Ran(Phrase));
		Assert.Equal("char_talk", oddy.stateName.Replace("_noblink", string.Empty));
		Assert.Equal("Nothing special.", game_interface.Instance.subtitles.GetComponent<TextMesh>().text);
		// The phrase is closed before the next choice.
		Host.Click(game_interface.Instance.subtitles);

		// on his way to the shelf the player looks at the box: said at once, and not again on arrival
		oddy.transform.position = new Vector3(0, -0.6f, 0);
		// Back at x 0, the shelf is a walk of 2.5 again.
		Quest.Choose("shelf", "look");
		Quest.Choose("box", "look");
		// Two already: the first look and the box's, said at once mid-walk.
		Assert.Equal(2, Host.Log.FindAll(l => l == "Implement action:" + Phrase).Count);
		Host.Run(2f);
		Assert.Equal(2.5f, oddy.transform.position.x, 3);
		// Still two after he arrives, so the shelf's look was dropped.
		Assert.Equal(2, Host.Log.FindAll(l => l == "Implement action:" + Phrase).Count);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CharMoveContinuesTheAfterChainOnArrivalAndABlockedOddyStays ()
	{
		Quest.Start(Quest.Line("USE", "box", "CHAR_BLOCK") + Quest.Line("USE", "shelf", "CHAR_STATE(char_sleep)")
			+ Quest.Line("LOOK", "box", "CHAR_UNBLOCK,CHAR_MOVE(shelf),SETAFTER(at_shelf)") + Quest.Line("AFTER", "at_shelf", Phrase));
		// blocked: he does not walk, the action runs where he is; char_sleep forbids leaving
		Quest.Choose("box", "use");
		Host.Run(1f);
		Quest.Choose("shelf", "use");
		Host.Run(0.5f);
		// Blocked, he stays at x 0 though the shelf is at 2.5.
		Assert.Equal(0f, character.Instance.transform.position.x, 3);
		Assert.True(Quest.Ran("CHAR_STATE(char_sleep)"));
		Assert.True(character.Instance.forbidToMove);
		// Under char_sleep the pause button leaves the scene unchanged.
		Host.Click(Game.Find("pause_button"));
		Host.Run(1f);
		Assert.Equal("S1E1_start_cutscene_01", engine.Instance.currentScene);

		Quest.Choose("box", "look");
		Host.Run(0.5f);
		Assert.True(character.Instance.scriptMoving);
		Assert.False(Quest.Ran(Phrase));
		Host.Run(1.5f);
		Assert.Equal(2.5f, character.Instance.transform.position.x, 3);
		Assert.True(Quest.Ran(Phrase));
		// On arrival the AFTER line ran, the script walk ended and afterAction is cleared.
		Assert.False(character.Instance.scriptMoving);
		Assert.Equal(string.Empty, engine.Instance.afterAction);
		Assert.Empty(Host.Errors);
	}
}
