/*
 * Runs a scanner puzzle in which, after a 13 s intro, direction controls appear and move the scene
 * while the mouse button is held. Every 0.05 s, Update jitters the scene, applies the movement,
 * checks targets against crossChair and clamps the scene to its bounds. Resting on target "04" for
 * 3 s triggers testSignature, which reports me_found or victory depending on whether that target
 * has children.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class S1E2_minigame_locator : MonoBehaviour
{
	public GameObject scene;
	public GameObject controlsMinigame;
	public GameObject targets;
	public GameObject crossChair;
	public GameObject signatureData;

	private float time_rate = 0.05f;
	private bool command_working;
	private string direction;
	/// <summary>
	/// Scene units moved per tick, so the scene moves 1 unit per second at the 0.05 s rate.
	/// </summary>
	private float speed = 0.05f;
	private float time_counter;
	/// <summary>
	/// Maximum jitter per axis per tick; it is added to the current position, so the offsets
	/// accumulate rather than returning to a centre.
	/// </summary>
	private float cameraShaking = 0.005f;
	private string currentSignature;
	private bool not_found;
	private bool isVictory;
	private bool meFound;

	void Start ()
	{
		controlsMinigame.SetActive (false);
		Invoke ("initMinigame", 13f);
	}

	void Update ()
	{
		// time_counter starts at 0, so the first frame runs a tick, and later ticks run at most
		// once per time_rate.
		if (Time.time > time_counter) 
		{
			time_counter = Time.time + time_rate;

			float shakeX = scene.transform.position.x + UnityEngine.Random.Range (-cameraShaking, cameraShaking);
			float shakeY = scene.transform.position.y + UnityEngine.Random.Range (-cameraShaking, cameraShaking);
			scene.transform.position = new Vector2 (shakeX, shakeY);

			if (command_working && !isVictory) 
			{
				// The scene moves opposite to the pressed direction: "down" raises it by speed and
				// "right" shifts it left, so the view appears to move the way that was pressed.
				if (direction == "down") 
				{
					scene.transform.position = new Vector2 (shakeX, shakeY + speed);
				}

				if (direction == "up") 
				{
					scene.transform.position = new Vector2 (shakeX, shakeY - speed);
				}

				if (direction == "right") 
				{
					scene.transform.position = new Vector2 (shakeX - speed, shakeY);
				}

				if (direction == "left") 
				{
					scene.transform.position = new Vector2 (shakeX + speed, shakeY);
				}

				checkTargets ();
			}

			// borders check

			if (scene.transform.position.x < -6f) 
			{
				// These clamps keep x in [-6, 15] and y in [-5.5, 3.7], and they apply after both
				// jitter and movement in the same tick.
				scene.transform.position = new Vector2 (-6f, scene.transform.position.y);
			}

			if (scene.transform.position.x > 15f) 
			{
				scene.transform.position = new Vector2 (15f, scene.transform.position.y);
			}

			if (scene.transform.position.y < -5.5f) 
			{
				scene.transform.position = new Vector2 (scene.transform.position.x, -5.5f);
			}

			if (scene.transform.position.y > 3.7f) 
			{
				scene.transform.position = new Vector2 (scene.transform.position.x,  3.7f);
			}
		}

		// command_working is cleared on any frame where the left button is not held, so movement
		// lasts only while a control is pressed.
		if (!Input.GetMouseButton (0)) 
		{
			command_working = false;
		}

	}

	private void checkTargets()
	{
		// not_found becomes true when some target lies within 0.7 units of crossChair.
		not_found = false;

		for (int i = 0; i < targets.transform.childCount; i++) 
		{
			GameObject target = targets.transform.GetChild (i).gameObject;
			if (Vector2.Distance (crossChair.transform.position, target.transform.position) < 0.7f) 
			{
				not_found = true;

				// Only a change of target restarts the signature animation; when several targets
				// are in range, the last child checked wins.
				if (currentSignature != target.name) 
				{
					currentSignature = target.name;
					signatureData.GetComponent <Animator> ().Play ("S1E2_minigame_locator_signature_" + currentSignature);

					if (currentSignature == "04") 
					{
						// Each arrival on "04" schedules one check, and leaving and returning
						// schedules another; meFound and isVictory keep the actions from
						// repeating.
						Invoke ("testSignature", 3f);
					}
				}

			}
		}

		if (!not_found) 
		{
			signatureData.GetComponent <Animator> ().Play ("S1E2_minigame_locator_signature");
			currentSignature = string.Empty;
		}
	}

	private void testSignature()
	{
		// Acts only if the reading is still "04" after 3 s; moving away at 2 s, for example,
		// clears currentSignature and the check does nothing.
		if (currentSignature == "04") 
		{
			for (int i = 0; i < targets.transform.childCount; i++)
			{
				GameObject target = targets.transform.GetChild (i).gameObject;
				if (Vector2.Distance (crossChair.transform.position, target.transform.position) < 0.7f && target.name == "04") 
				{
					// A "04" target with children reports me_found once, while a "04" target
					// without children wins.
					if (target.transform.childCount > 0) 
					{
						if (!meFound) 
						{
							engine.Instance.checkAction ("USE", "S1E2_minigame_locator_me_found");
							meFound = true;
							Debug.Log ("me found");
						}
					} 
					else 
					{
						if (!isVictory) 
						{	
							isVictory = true;
							engine.Instance.checkAction ("USE", "S1E2_minigame_locator_life_found");
							Debug.Log ("victory");
						}
					}
				}
			}
		}
	}
		
	public void checkButton (string buttonType)
	{
		command_working = true;
		// Only "up", "down", "left" and "right" move the scene; any other value still turns on
		// target checks while the button is held.
		direction = buttonType;
	}

	private void initMinigame()
	{
		controlsMinigame.SetActive (true);
		scene.GetComponent <Animator> ().enabled = false;
	}
}
