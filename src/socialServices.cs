/*
 * Connects the game to Google Play Games on Android. init activates the platform and starts
 * sign-in. The sign-in result is written to engine.Instance.isSocialOn, saved with
 * saveOptionsToDisc, and shown by refreshing the main menu if that object is loaded. Achievement
 * unlocks check the same flag, and sign-out clears it. notSocialFirstTime records that the first
 * automatic sign-in attempt has happened.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class socialServices : MonoBehaviour {

	static System.Action<bool> GPGSAuthAction;
	static System.Action<bool> GPGSAchvAction;

	public void init () {
		if (Application.platform == RuntimePlatform.Android) {
			GooglePlayGames.PlayGamesPlatform.Activate();
			auth();
		}
	}

	//after this method ask usert for autorisation
	public void auth () {
		// After the first attempt, an automatic sign-in only runs while social is still on. For
		// example, if the player declines the first prompt, later auth calls do nothing until
		// signIn is used.
		if (engine.Instance.notSocialFirstTime && !engine.Instance.isSocialOn) {
			return;
		}
		engine.Instance.notSocialFirstTime = true;
		if (Application.platform == RuntimePlatform.Android) {
			authGPGS();
		}
	}

	private void authGPGS () {
		try {
			// The callback runs when authentication finishes. Both branches save the outcome and
			// refresh the menu, so the stored option and the screen match the result.
			Social.localUser.Authenticate(success => {
				if (success) {
					engine.Instance.isSocialOn = true;
					engine.Instance.saveOptionsToDisc();
					if (GameObject.Find("scene_mainmenu") != null) {
						GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().refreshOptions();
					}
				} 

				if (!success) {
					engine.Instance.isSocialOn = false;
					engine.Instance.saveOptionsToDisc();
					if (GameObject.Find("scene_mainmenu") != null) {
						GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().refreshOptions();
					}
				}
			});
		} catch (System.Exception e) {
			// If authentication throws while starting, the error is only logged and isSocialOn
			// keeps its previous value.
			Debug.Log("GPGS: "+e.Message);
		}
	}

	public void giveSocialAchivement (int ID) {
		// Achievements are reported only while the flag is on.
		if (!engine.Instance.isSocialOn) {
			return;
		}

		if (Application.platform == RuntimePlatform.Android) {
			gpgsUnlockAchiement(ID);
		}

	}

	/// <summary>
	/// Unlike auth, this path skips the first-time check, so it can switch social back on.
	/// </summary>
	public void signIn () {
		if (Application.platform == RuntimePlatform.Android) {
			authGPGS();
		}
	}

	public void signOut () {
		// The flag is cleared in memory only; nothing is saved to disc on this path.
		engine.Instance.isSocialOn = false;
		if (Application.platform == RuntimePlatform.Android) {
			gpgsSignOut();
		}
	}

	private void gpgsSignOut () {
		if (GameObject.Find("scene_mainmenu") != null) {
			GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().refreshOptions();
		}
	}

	public void showAchievements () {
		Social.ShowAchievementsUI();
	}

	private void gpgsUnlockAchiement (int ID) {
		// The ID is used directly as the array index. Slots 0 to 35 hold IDs and 36 to 119 stay
		// null, so those IDs report nothing. An ID outside 0 to 119 throws.
		string[] achievementsIDS = new string[120];
		int i = 0;
		achievementsIDS[i++] = "ACHIEVEMENT_ID_01";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_02";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_03";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_04";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_05";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_06";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_07";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_08";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_09";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_10";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_11";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_12";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_13";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_14";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_15";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_16";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_17";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_18";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_19";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_20";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_21";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_22";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_23";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_24";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_25";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_26";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_27";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_28";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_29";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_30";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_31";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_32";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_33";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_34";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_35";
		achievementsIDS[i++] = "ACHIEVEMENT_ID_36";

		string currentID = achievementsIDS[ID];
		if (currentID != null) { 
		// Reporting 100.0 progress unlocks the achievement. The result passed to the callback is
		// ignored.
		Social.ReportProgress(currentID, 100.0, success => {
		});
		}
	}
}
