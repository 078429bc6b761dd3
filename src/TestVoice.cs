/*
 * Speaks game text aloud through the Speaker text-to-speech library, one phrase at a time. sayText
 * plays a phrase at once when engine.Instance.specialIsSpeaking is false and queues it otherwise.
 * sayPhrase sets that flag, and each speak-complete event either starts the next queued ID or ends
 * the special dialog when the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Crosstales.RTVoice;
using System;

public class TestVoice : MonoBehaviour {

	public string textesay = "";

	AudioSource audioSource;
	public List<string> iSayList = new List<string> ();

	// Use this for initialization
	void Start () {
		// Subscribed here and removed in OnDestroy, so a destroyed object receives no further
		// completion callbacks.
		Speaker.OnSpeakComplete += speakCompleteMethod;
	}

	void OnDestroy () {
		Speaker.OnSpeakComplete -= speakCompleteMethod;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void sayText(string textId){

		if (engine.Instance.specialIsSpeaking == false) {
			sayPhrase (textId);
			return;
		}

		iSayList.Add (textId);
	}

	private void sayPhrase(string textId){
		engine.Instance.specialIsSpeaking = true;
		// The text is looked up by ID and has its emotion markup stripped by setSubtitles before
		// it is spoken.
		textesay = engine.Instance.rootObj.GetComponent<setSubtitles> ().removeEmotions(textBase.Instance.getTextByID (textId, 30));
		AudioSource asCur = specialMode.Instance.ASDefault;
		if (textId.Contains ("%%")) {
			
			
			// The part before the first "%%" picks the voice source, so "door%%x" yields "door"
			// and the computer source.
			string[] parts_of_id = textId.Split (new String[]{"%%"}, StringSplitOptions.None);
			string type = parts_of_id [0];

			if (type == "intercom_enabling" || type == "intercom" || type == "barton" || type == "robot_diet" || type == "robot_barton" || type == "intercom_point" ) {
				asCur = specialMode.Instance.ASBarton;
			}

			if (type == "door" || type == "screen_panel_comp" || type == "coffee_machine" ) {
				asCur = specialMode.Instance.ASComputer;
			}

		}

		// Checked after the prefix rules, so it overrides them.
		if (textId.Contains("special_mode_game_char")){
			asCur = specialMode.Instance.ASComputer;
		}
			

		Speaker.Speak (textesay, asCur, Speaker.VoiceForCulture(game_interface.Instance.selectedLanguage ), true,specialMode.Instance.speechSpeed);
	}

	/// <summary>
	/// Skips the queue and the speaking flag, and always uses the default source.
	/// </summary>
	public void directSay(string textesay){
		Speaker.Speak (textesay, specialMode.Instance.ASDefault, Speaker.VoiceForCulture(game_interface.Instance.selectedLanguage ), true,specialMode.Instance.speechSpeed);
	}
	private void speakCompleteMethod(object sender) {
		checkNextTextInLine();
	}

	public void checkNextTextInLine(){
		if (iSayList.Count > 0) {
			// Speaks the head of the list before removing it, so queued IDs play in the order they
			// were added.
			sayPhrase (iSayList [0]);
			iSayList.RemoveAt (0);
		} else {
			specialMode.Instance.over_special_dialog ();
		}
	}
}
