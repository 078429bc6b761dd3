/*
 * Unity component storing integer coordinates and four public direction flags; its Start and
 * Update methods are empty.
 */
using UnityEngine;

public class S1E1_flashback_minigame_video_button : MonoBehaviour
{
	public int coorX;
	public int coorY;
	public bool up, down, left, right;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
