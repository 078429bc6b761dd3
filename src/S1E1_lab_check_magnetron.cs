/*
 * Every half second, clears the S1E1_LAB_EM_NEAR quest variable and sets it to 1 only while this
 * object is within 0.4 units of targetPoint.
 */
using UnityEngine;

public class S1E1_lab_check_magnetron : MonoBehaviour
{
	public GameObject targetPoint;
	private float counter = 0.0f;
	private float rate = 0.5f;
    void Update()
    {
		if(Time.time > counter)
		{
			engine.Instance.globalQuestVariables[engine.S1E1_LAB_EM_NEAR] = 0;
			counter = Time.time + rate;
			if(Vector2.Distance(transform.position, targetPoint.transform.position) < 0.4f)
			{
				engine.Instance.globalQuestVariables[engine.S1E1_LAB_EM_NEAR] = 1;
			}
		}
    }
}
