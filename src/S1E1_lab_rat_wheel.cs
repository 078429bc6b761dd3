/*
 * Starts the wheel's roll animation whenever enableWheel is called.
 */
using UnityEngine;

public class S1E1_lab_rat_wheel : MonoBehaviour {
	public GameObject wheel;

	public void enableWheel () {
		wheel.GetComponent<Animator>().Play ("S1E1_lab_rat_wheel_roll");
	}
}
