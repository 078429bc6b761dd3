/*
 * Plays and stops sounds and music by ID. A sound ID that names a scene object with AudioSource
 * components plays those directly. Otherwise a copy of engine's soundObject is spawned under
 * soundContainer, named "sound_" plus the ID, with a clip from Resources/sounds. Music, when
 * enabled, spawns such a copy with an isMusic marker and a clip from Resources/music, recording
 * the ID in engine.currentMusic. Stopping and pausing find these copies by their "sound_" name or
 * by scanning soundContainer's children for isMusic.
 */
using UnityEngine;

public class soundManager : MonoBehaviour {

	//sound
	public void playSoundByID (string sound_id) {
		GameObject soundSystem = engine.Instance.soundObject;
		//code for audio source on object
		if (GameObject.Find(sound_id) != null) {
			GameObject audioObject = GameObject.Find(sound_id);
			if (audioObject.GetComponent<AudioSource>() != null) {

				AudioSource[] audioSources;
				audioSources = audioObject.GetComponents<AudioSource>();
				if (audioSources.Length == 1) {
					audioObject.GetComponent<AudioSource>().Play();
				} else {
					if (audioObject.GetComponent<randomizeSound>() == null) {
						int num = Random.Range(0, audioSources.Length);
						audioSources[num].Play();
						audioObject.AddComponent<randomizeSound>();
						audioObject.GetComponent<randomizeSound>().lastAudio = num;
					} else {
						int oldNumber = audioObject.GetComponent<randomizeSound>().lastAudio;
						if (audioSources[oldNumber].isPlaying) {
							audioSources[oldNumber].Stop();
						}
						bool isNotTheSameClip = false;
						int newNumber = 0;
						// Terminates because this branch has at least two sources; a single source
						// is handled above.
						while (!isNotTheSameClip) {
							newNumber = Random.Range(0, audioSources.Length);
							if (newNumber != oldNumber) {
								isNotTheSameClip = true;
							}
						}

						if (audioObject.GetComponent<randomizeSound>().playInOrder) {
							newNumber = audioObject.GetComponent<randomizeSound>().lastAudio+1;
							if (newNumber > audioSources.Length-1) {
								newNumber = 0;
							}
						}

						audioObject.GetComponent<randomizeSound>().lastAudio = newNumber;
						audioSources[newNumber].Play();
					}
				}

				return;
			}
		}

		//if there is no sound generate it
		GameObject newSound = (GameObject) Instantiate(soundSystem, Camera.main.transform.position, soundSystem.transform.rotation);
		newSound.transform.parent = engine.Instance.soundContainer.transform;
		newSound.name = "sound_"+sound_id;
		newSound.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("sounds/" + sound_id);
		// IDs containing "loop" repeat, and their destroySound destroyTime is raised to 300.
		if (sound_id.Contains("loop")) {
			newSound.GetComponent<AudioSource>().loop = true;
			newSound.GetComponent<destroySound>().destroyTime = 300;
		}
		newSound.GetComponent<AudioSource>().bypassReverbZones = true;
		newSound.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Handles both kinds: it destroys a spawned "sound_" copy and stops the first AudioSource on a
	/// scene object named by the ID.
	/// </summary>
	public void stopSoundByID (string sound_id) {
		//there is check for new sound objects
		if (GameObject.Find("sound_"+sound_id) != null) {
			Object.DestroyObject(GameObject.Find("sound_"+sound_id));
		}

		//there is check for old audio sources
		if (GameObject.Find(sound_id) != null) {
			GameObject.Find(sound_id).GetComponent<AudioSource>().Stop();
		}
	}

	//music
	public void playMusicByID (string music_id) {
		if (!engine.Instance.isMusicOn || music_id == string.Empty) {
			return;
		}
		GameObject arrivalMusicsystem = engine.Instance.musicObject;
		GameObject musicObject = (GameObject) Instantiate(arrivalMusicsystem, Camera.main.gameObject.transform.position, engine.Instance.soundObject.transform.rotation);
		musicObject.transform.parent = engine.Instance.soundContainer.transform;
		musicObject.name = "sound_"+music_id;
		musicObject.AddComponent<isMusic>();
		musicObject.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("music/" + music_id);
		musicObject.GetComponent<AudioSource>().volume = 1.0f;
		musicObject.GetComponent<AudioSource>().bypassReverbZones = true;
		engine.Instance.currentMusic = music_id;
		// "_single" tracks play once and clear currentMusic, so pauseMusic will not restart them
		// on resume.
		if (music_id.Contains("_single")) {
			musicObject.GetComponent<AudioSource>().loop = false;
			engine.Instance.currentMusic = string.Empty;
		}
		if (music_id.Contains("silent")) {
			musicObject.GetComponent<AudioSource>().volume = 0.3f;
		}
		musicObject.GetComponent<AudioSource>().Play();
		// In special mode the volume drops to 0.2, overriding the 1.0 or 0.3 set above.
		if (engine.Instance.specialMode) {
			musicObject.GetComponent<AudioSource>().volume = 0.2f;
		}
	}

	/// <summary>
	/// "ALL" stops every track. A "sound_" object without isMusic is stopped as a sound, and music
	/// fades out through enableFadeOut.
	/// </summary>
	public void stopMusicById (string music_id) {

		if (music_id == "ALL") {
			stopAllMusic();
			return;
		}

		GameObject musicObject = GameObject.Find("sound_"+music_id);

		if (musicObject == null) {
			return;
		}

		if (musicObject.GetComponent<isMusic>() == null) {
			stopSoundByID(music_id);
			return;
		}

		musicObject.GetComponent<isMusic>().enableFadeOut();
	}

	/// <summary>
	/// Clears currentMusic first, so a later resume has nothing to replay.
	/// </summary>
	public void stopAllMusic () {
		engine.Instance.currentMusic = string.Empty;
		for (int i = 0; i < engine.Instance.soundContainer.transform.childCount; i++) {
			if (engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>() != null) {
				stopMusicById(engine.Instance.soundContainer.transform.GetChild(i).name.Replace("sound_", ""));
			}
		}	
	}

	/// <summary>
	/// Same as stopAllMusic but keeps currentMusic, leaving it for pauseMusic to replay on resume.
	/// </summary>
	public void serviceStopAllMusic () {
		for (int i = 0; i < engine.Instance.soundContainer.transform.childCount; i++) {
			if (engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>() != null) {
				stopMusicById(engine.Instance.soundContainer.transform.GetChild(i).name.Replace("sound_", ""));
			}
		}
	}


	/// <summary>
	/// On resume each music copy gets fromMenuToGame. If none is outside the main menu, including
	/// when there is no music at all, currentMusic is started again.
	/// </summary>
	public void pauseMusic (bool resume) {

		//app goes to menu - get quieter
		if (!resume) {
			for (int i = 0; i < engine.Instance.soundContainer.transform.childCount; i++) {
				if (engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>() != null) {
					engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>().fromGameToMenu();
				}
			}
		}

		//app go to game make louder
		if (resume) {

			if (!engine.Instance.isMusicOn) {
				return;
			}

			bool isNotMainMenu = false;
			for (int i = 0; i < engine.Instance.soundContainer.transform.childCount; i++) {
				if (engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>() != null) {
					engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>().fromMenuToGame();
					if (!engine.Instance.soundContainer.transform.GetChild(i).GetComponent<isMusic>().isMainMenu) {
						isNotMainMenu = true;
					}
				}
			}
			Debug.Log(isNotMainMenu);
			if (!isNotMainMenu) {
				playMusicByID(engine.Instance.currentMusic);
			}
		}
	}
}
