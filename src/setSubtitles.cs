/*
 * Shows one dialog line at a time in the shared subtitle text object. character_say looks up the
 * text for an ID, strips emotion tags, writes it to the text mesh, then picks position, colour,
 * talking animation and voice from the speaker prefix before "%%" in the ID, or "default" when
 * there is none. The last ID shown is kept in currentTextOnScreen. checkSubtitlesNextPhrase and
 * isThereIsSubtitlesNextPhrase read it to build the next ID in a "dialogSet" by adding one to its
 * third "^" field. checkSubtitlesNextPhrase then either shows that phrase through character_say or
 * hides the subtitles, so calling it repeatedly steps through a set.
 */
using UnityEngine;

public class setSubtitles : MonoBehaviour {
	
	/// <summary>
	/// Full ID last passed to character_say, speaker prefix included; the next-phrase methods
	/// overwrite it with the part after "%%".
	/// </summary>
	private string currentTextOnScreen;

	/// <summary>
	/// The text is set and child 1 is scaled before any positioning, because the edge clamping near
	/// the end reads the renderer bounds of the new text.
	/// </summary>
	public void character_say ( string dialog_id ) {
		// Stays "default" when the ID has no "%%" prefix, which selects the main character branch
		// below.
		string type = "default";
		GameObject cur_selected_object = null;
		GameObject textObject = game_interface.Instance.subtitles;
		// Rotation is reset here because in the S1E2_ship scene the last default step copies a
		// rotation onto this object.
		textObject.transform.eulerAngles = new Vector3(0, 0, 0);
		string textToDisplay = textBase.Instance.getTextByID(dialog_id, 30);
		string textToDisplayClean = removeEmotions(textToDisplay);
		// Length without emotion tags drives the short/long voice choice: under 11 characters
		// plays the _short clip, so the 10-character "Hello you!" gets oddy_talk_short.
		int currentTextLength = textToDisplayClean.Length;

		//if isn*t it default dialog type
		if (dialog_id.Contains("%%")) {
			// For an ID like "door%%rest", "door" becomes the type and is also looked up as a
			// scene object name; the text is centred on that object if it exists.
			string[] parts_of_id = dialog_id.Split(new string[]{"%%"}, System.StringSplitOptions.None);
			type = parts_of_id[0];
			cur_selected_object = GameObject.Find(type);
			//if object is on scene
			if (cur_selected_object != null) {
				textObject.transform.position = new Vector2(cur_selected_object.gameObject.transform.position.x, cur_selected_object.gameObject.transform.position.y);
			}
		}

		directSetTextToTextObject(game_interface.Instance.subtitles, textToDisplayClean);
		game_interface.Instance.isActionPerformed = false;
		// Child 1 is stretched to the rendered width and height of the new text, so it must follow
		// the text update above.
		textObject.transform.GetChild(1).transform.localScale = new Vector3(textObject.GetComponent<Renderer>().bounds.size.x*1f, textObject.GetComponent<Renderer>().bounds.size.y*1f, 1);
		
		//saving last id
		currentTextOnScreen = dialog_id;
		// Set before any sound or animation; the ID saved above lets the next-phrase methods find
		// the follow-up.
		game_interface.Instance.textOnScreen = true;

		//here is sound for shared subtitles
		if (type == "default") {
			// The default speaker is the character singleton, replaced by the object named
			// cliveland in the S1E2_ship scene; the text sits 1.4 units above the speaker.
			if (character.Instance != null) {
				cur_selected_object = character.Instance.gameObject;
			}
			if (engine.Instance.currentScene == "S1E2_ship") {
				cur_selected_object = GameObject.Find("cliveland");
			}
			if (cur_selected_object != null) {
				textObject.transform.position = new Vector2(cur_selected_object.transform.position.x, cur_selected_object.transform.position.y + 1.4f);
				if (currentTextLength<11) {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("oddy_talk_short");
					}
				} else {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("oddy_talk");
					}
				}
				game_interface.Instance.isCharMakingAction = true;
				if (character.Instance != null) {
					// Random.Range(0,10) returns 0 to 9, so only 8 and 9 pick the blinking talk
					// state, about 2 lines in 10.
					if (Random.Range(0,10) > 7) {	
						character.Instance.setCharacterState("char_talk");
					} else {
						character.Instance.setCharacterState("char_talk_noblink");
					}
					// The emotion tag is read from the raw text, since the cleaned copy no longer
					// contains it.
					if (textToDisplay.Contains("[[emo%")) {
						character.Instance.setOddyEmotion(textToDisplay);
					}
				}
			} else {
				// With no speaker object the text falls back to world point (0, 1) and the long
				// voice clip always plays.
				textObject.transform.position = new Vector2(0, 1);
				if (engine.Instance.isVoiceOn) {
					engine.Instance.playSoundByID("oddy_talk");
				}
			}

			textObject.GetComponent<TextMesh>().color = new Color(1, 1, 0.34f);
		}

		// These speaker types share the default yellowish colour without the default positioning
		// or voice.
		if (type == "oddyUpsideDown" || type == "sleepingOdissey" || type == "char_diet" || type == "oddy_in_shower" || type == "radio_talk" || type == "oddy_in_shower_wash" || type == "oddy_no_anim" || type == "intercom_oddy") {
			textObject.GetComponent<TextMesh>().color = new Color(1, 1, 0.34f);
		}

		if (type == "S1E2_upside_down_move") {
			if (character.Instance!=null) {
				character.Instance.setCharacterState("char_talk");
				if (textToDisplay.Contains("[[emo%")) {
					character.Instance.setOddyEmotion(textToDisplay);
				}
			}
			
			if (engine.Instance.isVoiceOn) {
				engine.Instance.playSoundByID("oddy_talk_short");
			}
		}

		if (type == "oddy_in_shower_wash") {
			if (engine.Instance.isVoiceOn) {
				engine.Instance.playSoundByID("oddy_sing");
			}
		}

		if (type == "duck" || type == "rubber_duck_inv") {
			textObject.GetComponent<TextMesh>().color = new Color(1, 1, 0.71f);
		}

		if (type == "ada_talk") {
			textObject.GetComponent<TextMesh>().color = new Color(1, 0.8f, 0.71f);
			if (engine.Instance.isVoiceOn) {
				engine.Instance.playSoundByID("ada_voice");
			}
		}

		if (type == "rat_01" || type == "rat_02") {
			textObject.GetComponent<TextMesh>().color = new Color(1, 0.25f, 0.5f);
		}


		if (type == "brother_talk") {
			textObject.GetComponent<TextMesh>().color = new Color(1, 0, 0.2f);
		}

		if (type == "door" || type == "screen_panel_comp" || type == "coffee_machine") {
			textObject.GetComponent<TextMesh>().color = new Color(1, 1, 1);
		}

		if (type == "intercom_enabling" || type == "intercom" || type == "barton" || type == "robot_diet" || type == "robot_barton" || type == "intercom_point" || type == "radio" || type == "robot_intercom") {
			textObject.GetComponent<TextMesh>().color = new Color(0.7f, 0.83f, 1);
		}

		if (type == "screen_panel_comp") {
			engine.Instance.playSoundByID("sound_alarm");
		}

		// The target depends on char_barton's animator: in layer 0 state "empty" the text goes to
		// intercom_point, otherwise to robot_barton. The type is rewritten so the animation block
		// below treats it as that speaker. Its colour was already set for robot_intercom above.
		if (type == "robot_intercom") {
			cur_selected_object = GameObject.Find("char_barton");
			if (cur_selected_object != null) {
				if (cur_selected_object.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("empty")) {
					type = "intercom_point";
				} else {
					type = "robot_barton";
				}
				cur_selected_object = GameObject.Find(type);
			}
			if (cur_selected_object != null) {
				textObject.transform.position = new Vector2(cur_selected_object.gameObject.transform.position.x, cur_selected_object.gameObject.transform.position.y);
			}
		}
		

		//animation	of talkin instance
		if (cur_selected_object != null) {
			// Animations and voices in this block run only when a speaker object was found, so a
			// type with no matching scene object gets its colour but stays silent here.
			if (type == "intercom" || type == "intercom_point" || type == "intercom_enabling" || type == "intercom_oddy") {
				if (GameObject.Find("S1E1_obj_intercom") != null) {
					GameObject.Find("S1E1_obj_intercom").GetComponent<Animator>().Play("intercomTalking");
				}
				if (currentTextLength<11) {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("intercom_talk_short");
					}
				} else {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("intercom_talk");
					}
				}
			} 
			
			if (type == "barton") {
				GameObject.Find("scene01_obj_barton").GetComponent<Animator>().Play("barton_talk");
			}

			if (type == "radio_talk") {
				if (GameObject.Find("S1E1_flashback_sea_talkie") != null) {
					GameObject.Find("S1E1_flashback_sea_talkie").GetComponent<Animator>().Play("intercomTalking");
				}
				if (engine.Instance.isVoiceOn) {
					engine.Instance.playSoundByID("sound_oddy_scary");
				}
			}

			if (type == "oddy_in_shower") {
				if (GameObject.Find("S1E1_shower_obj_shower_oddy") != null) {
					GameObject.Find("S1E1_shower_obj_shower_oddy").GetComponent<Animator>().Play("S1E1_oddy_in_shower_talk");
				}
				if (currentTextLength<11) {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("oddy_talk_short");
					}
				} else {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("oddy_talk");
					}
				}
			}

			if (type == "brother_talk") {
				// About 2 lines in 10 play brother_talk, the rest brother_talk2.
				if (Random.Range(0,10) > 7 && GameObject.Find("brother") != null) {
					GameObject.Find("brother").GetComponent<Animator>().Play("brother_talk");
				} else {
					GameObject.Find("brother").GetComponent<Animator>().Play("brother_talk2");
				}
				if (currentTextLength<11) {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("sam_talk_short");
					}
				} else {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("sam_talk");
					}
				}
			}

			if (type == "ada_talk") {
				if (GameObject.Find("ada") != null) {
					GameObject.Find("ada").GetComponent<Animator>().Play("ada_talk");
				}
			}

			if (type == "barton") {
				if (engine.Instance.isVoiceOn) {
					engine.Instance.playSoundByID("robot_talk");
				}
			} else if (type == "robot_barton") {
				if (GameObject.Find("char_barton") != null) {
					GameObject.Find("char_barton").GetComponent<Animator>().Play("char_barton_talk");
					if (currentTextLength<11) {
						if (engine.Instance.isVoiceOn) {
							engine.Instance.playSoundByID("robot_talk_short");
						}
					} else {
						if (engine.Instance.isVoiceOn) {
							engine.Instance.playSoundByID("robot_talk");
						}
					}
					if (textToDisplay.Contains("[[emo%")) {
						if (GameObject.Find("barton_emotions") != null) {
							GameObject.Find("barton_emotions").GetComponent<bartonEmotions>().setBartonEmotion(textToDisplay);
						}
					}
				}
			}

			if (type == "robot_diet") {
				GameObject.Find("scene_diet_objects_intercom").GetComponent<Animator>().Play("intercomTalking");
				if (currentTextLength<11) {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("intercom_talk_short");
					}
				} else {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("intercom_talk");
					}
				}
			}

			if (type == "char_diet") {
				GameObject.Find("char_diet_Oddy").GetComponent<Animator>().Play("char_diet_talk");
				if (currentTextLength<11) {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("oddy_talk_short");
					}
				} else {
					if (engine.Instance.isVoiceOn) {
						engine.Instance.playSoundByID("oddy_talk");
					}
				}
			}

		}

		// Runs whether or not a speaker object was found, unlike the block above.
		if (type == "sleepingOdissey") {
			character.Instance.setCharacterState("char_sleep_talk");
			if (currentTextLength<11) {
				if (engine.Instance.isVoiceOn) {
					engine.Instance.playSoundByID("oddy_talk_short");
				}
			} else {
				if (engine.Instance.isVoiceOn) {
					engine.Instance.playSoundByID("oddy_talk");
				}
			}
		}

		//position changing
		if (cur_selected_object != null) {
			//if left side
			Vector3 posInWorldLeft = Camera.main.WorldToScreenPoint(new Vector3(cur_selected_object.transform.position.x - textObject.GetComponent<Renderer>().bounds.size.x/2, cur_selected_object.transform.position.y));
			// These are the screen x of the text's left and right edges if centred on the speaker.
			// A left edge below 0 moves the text right of a computed left reference by half its
			// width plus 0.5 units. A right edge past 90% of the screen width places its right
			// edge at 80%.
			Vector3 posInWorldRight = Camera.main.WorldToScreenPoint(new Vector3(cur_selected_object.transform.position.x + textObject.GetComponent<Renderer>().bounds.size.x/2, cur_selected_object.transform.position.y));
			// World position of the top-right screen corner, used as the reference for the
			// left-side shift.
			Vector3 middleScreen = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, 0));

			if (posInWorldLeft.x < 0) {
				textObject.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(new Vector3(-middleScreen.x, textObject.transform.position.y, textObject.transform.position.z)).x + 0.5f + textObject.GetComponent<Renderer>().bounds.size.x/2 , textObject.transform.position.y);
			}

			if (posInWorldRight.x > (Camera.main.pixelWidth*0.9f)) {
				textObject.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth*0.8f, textObject.transform.position.y, textObject.transform.position.z)).x - textObject.GetComponent<Renderer>().bounds.size.x/2, textObject.transform.position.y);
			}

			// Caps the text at world y 1.3, e.g. a default speaker at y 0.5 puts text at 1.9,
			// which drops to 1.3.
			if (textObject.transform.position.y > 1.3f) {
				textObject.transform.position = new Vector3(textObject.transform.position.x, 1.3f, textObject.transform.position.z);
			}
		}

		// In S1E2_ship default text ends on oddyUpsideDown's position and rotation, overriding the
		// clamping above.
		if (engine.Instance.currentScene == "S1E2_ship") {
			if (type == "default") {
				textObject.transform.position = GameObject.Find("oddyUpsideDown").transform.position;
				textObject.transform.rotation = GameObject.Find("oddyUpsideDown").transform.rotation;
			}
		}

		// Speaks a per-speaker key, then the ID without emotion tags.
		if (engine.Instance.specialMode) {
			engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_mode_game_char_"+type);
			engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(removeEmotions(dialog_id));
			engine.Instance.specialIsSpeakingOver = false;
			// specialIsSpeakingOver ends true only for the last phrase of a set. The check also
			// strips the speaker prefix from currentTextOnScreen.
			if (!isThereIsSubtitlesNextPhrase()) {
				engine.Instance.specialIsSpeakingOver = true;
			}
		}
	}

	/// <summary>
	/// Only IDs containing "dialogSet" advance. A stored "p%%dialogSet^a^3" gives the lookup
	/// "dialogSet^a^4"; if found, getTextFullID's result goes to character_say, otherwise the
	/// subtitles hide. Fewer than three "^" fields or a non-integer third field throws.
	/// </summary>
	public void checkSubtitlesNextPhrase () {
		string[] parts_of_id = new string[2];
		if (currentTextOnScreen.Contains("dialogSet")) {
			if (currentTextOnScreen.Contains("%%")) {
				parts_of_id = currentTextOnScreen.Split(new string[]{"%%"}, System.StringSplitOptions.None);
				// The stored ID keeps only the part after "%%" from here on.
				currentTextOnScreen = parts_of_id[1];
			}

			string[] parts = currentTextOnScreen.Split('^');
			string next_id_fast = parts[0]+"^"+parts[1]+"^"+(int.Parse(parts[2])+1).ToString();
			// "not_found" is the getTextByID result for a missing ID.
			if (textBase.Instance.getTextByID(next_id_fast) != "not_found") {
				next_id_fast = textBase.Instance.getTextFullID(next_id_fast);
				character_say(next_id_fast);
			} else {
				game_interface.Instance.hideSubtitles();
			}
		} else {
			game_interface.Instance.hideSubtitles();
		}
	}

	//for special mode
	public bool isThereIsSubtitlesNextPhrase () {
		string[] parts_of_id = new string[2];
		if (currentTextOnScreen.Contains("dialogSet")) {
			
			if (currentTextOnScreen.Contains("%%")) {
				parts_of_id = currentTextOnScreen.Split(new string[]{"%%"}, System.StringSplitOptions.None);
				currentTextOnScreen = parts_of_id[1];
			}

			string[] parts = currentTextOnScreen.Split('^');
			string next_id_fast = parts[0]+"^"+parts[1]+"^"+(int.Parse(parts[2])+1).ToString();
			if (textBase.Instance.getTextByID(next_id_fast) != "not_found") {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	/// <summary>
	/// On Android, "Click" and "click" become "Tap" and "tap" anywhere in the text, so "Clicking"
	/// becomes "Taping". Child 0 receives the same text as the main mesh.
	/// </summary>
	public void directSetTextToTextObject (GameObject textObject, string textString) {
		string textWithoutEmotion = removeEmotions(textString);
		if (Application.platform == RuntimePlatform.Android) {
			if (textWithoutEmotion.Contains("Click")) {
				textWithoutEmotion = textWithoutEmotion.Replace("Click", "Tap");
			}
			if (textWithoutEmotion.Contains("click")) {
				textWithoutEmotion = textWithoutEmotion.Replace("click", "tap");
			}
			
		}	
		textObject.GetComponent<TextMesh>().text = textWithoutEmotion;
		GameObject outlineText = textObject.transform.GetChild(0).gameObject;
		if (outlineText != null) {
			outlineText.GetComponent<TextMesh>().text = textWithoutEmotion;
		}
	}

	/// <summary>
	/// Text without "[[emo%" returns unchanged. Only the ten listed tags are removed, each first
	/// with its leading newline so a tag on its own line leaves no blank line: "Hi\n[[emo%sad]]"
	/// becomes "Hi". Other tags stay in the text.
	/// </summary>
	public string removeEmotions (string textContent) {
		if (!textContent.Contains("[[emo%")) {
			return textContent;
		}
		textContent = textContent.Replace("\n[[emo%wonder]]", "");
		textContent = textContent.Replace("\n[[emo%sad]]", "");
		textContent = textContent.Replace("\n[[emo%angry]]", "");
		textContent = textContent.Replace("\n[[emo%laugh]]", "");
		textContent = textContent.Replace("\n[[emo%tricky]]", "");
		textContent = textContent.Replace("\n[[emo%barton_happy]]", "");
		textContent = textContent.Replace("\n[[emo%barton_light_wonder]]", "");
		textContent = textContent.Replace("\n[[emo%barton_wonder]]", "");
		textContent = textContent.Replace("\n[[emo%barton_angry]]", "");
		textContent = textContent.Replace("\n[[emo%barton_zero]]", "");

		textContent = textContent.Replace("[[emo%wonder]]", "");
		textContent = textContent.Replace("[[emo%sad]]", "");
		textContent = textContent.Replace("[[emo%angry]]", "");
		textContent = textContent.Replace("[[emo%laugh]]", "");
		textContent = textContent.Replace("[[emo%tricky]]", "");
		textContent = textContent.Replace("[[emo%barton_happy]]", "");
		textContent = textContent.Replace("[[emo%barton_light_wonder]]", "");
		textContent = textContent.Replace("[[emo%barton_wonder]]", "");
		textContent = textContent.Replace("[[emo%barton_angry]]", "");
		textContent = textContent.Replace("[[emo%barton_zero]]", "");

		return textContent;
	}
}
