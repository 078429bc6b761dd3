/*
 * Makes this object's Animator play "normal_stand" when stopWalking is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class S1E2_flashback_sam : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	}

	public void stopWalking()
	{
		GetComponent <Animator>().Play ("normal_stand");
	}
}
