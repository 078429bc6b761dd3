using UnityEngine;

// marks a scene object that can be talked to: the action interface shows its talk icon
public class isTalkObject : MonoBehaviour {
}
