using UnityEngine;

public class changeLocationObject : MonoBehaviour {
}
