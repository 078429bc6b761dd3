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
		textesay = engine.Instance.rootObj.GetComponent<setSubtitles> ().removeEmotions(textBase.Instance.getTextByID (textId, 30));
		AudioSource asCur = specialMode.Instance.ASDefault;
		if (textId.Contains ("%%")) {
			
			
			string[] fromR = textId.Split (new String[]{"%%"}, StringSplitOptions.None);
			string idTx = fromR [0];

			if (idTx == "intercom_enabling" || idTx == "intercom" || idTx == "barton" || idTx == "robot_diet" || idTx == "robot_barton" || idTx == "intercom_point" ) {
				asCur = specialMode.Instance.ASBarton;
			}

			if (idTx == "door" || idTx == "screen_panel_comp" || idTx == "coffee_machine" ) {
				asCur = specialMode.Instance.ASComputer;
			}

		}

		if (textId.Contains("special_mode_game_char")){
			asCur = specialMode.Instance.ASComputer;
		}
			

		Speaker.Speak (textesay, asCur, Speaker.VoiceForCulture(game_interface.Instance.selectedLanguage ), true,specialMode.Instance.speechSpeed);
	}

	public void directSay(string textesay){
		Speaker.Speak (textesay, specialMode.Instance.ASDefault, Speaker.VoiceForCulture(game_interface.Instance.selectedLanguage ), true,specialMode.Instance.speechSpeed);
	}
	private void speakCompleteMethod(object sender) {
		checkNextTextInLine();
	}

	public void checkNextTextInLine(){
		if (iSayList.Count > 0) {
			sayPhrase (iSayList [0]);
			iSayList.RemoveAt (0);
		} else {
			specialMode.Instance.over_special_dialog ();
		}
	}
}
