/*
 * Holds one slot's placed element, its powered flag, and the slots its power feeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class S1E1_training_room_minigame_box_slot : MonoBehaviour {

	public GameObject element;
	public bool powered;
	public GameObject[] connections = new GameObject[3];

	void Start () 
	{
	}
	
	void Update () 
	{	
	}
}
