using UnityEngine;

// Oddy: walks to what the player chose, then does the chosen action; his states and his face
public class character : MonoBehaviour {
	public static character Instance;
	public bool scriptMoving;
	public bool forbidToMove;
	public bool charBlocked;
	public float speed = 1.5f;
	public Animator oddyFace;

	private Animator anim;
	private bool moving;
	private Vector2 movePoint;
	private Vector3 objectPosition;

	void Awake () {
		Instance = this;
		anim = GetComponent<Animator>();
	}

	void Update () {
		standAfterTalk();
		if (!moving) return;
		Vector2 pos = Vector2.MoveTowards(transform.position, movePoint, speed * Time.deltaTime);
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);
		if (pos != movePoint) return;
		moving = false;
		if (!charBlocked) {
			anim.Play("stand");
			faceTo(objectPosition.x);
		}
		if (scriptMoving) {
			scriptMoving = false;
			if (engine.Instance.afterAction != string.Empty) engine.Instance.checkAction("AFTER", "AFTER");
			return;
		}
		game_interface gi = game_interface.Instance;
		if (gi.currentAction == string.Empty || gi.currentObject.transform.position != objectPosition) return;
		string objectName = gi.currentObject.name;
		if (gi.currentObject.GetComponent<scene_object>() != null) objectName = gi.currentObject.GetComponent<scene_object>().sceneObjectName;
		if (gi.currentObject.GetComponent<inventory_object>() != null) objectName = gi.currentObject.GetComponent<inventory_object>().sceneObjectName;
		engine.Instance.checkAction(gi.currentAction, objectName);
	}

	// turns him to look at x (he looks right while localScale.x is positive)
	void faceTo (float x) {
		if ((x - transform.position.x) * transform.localScale.x < 0) flip();
	}

	public void checkCamera () {
		Transform cam = Camera.main.transform;
		cam.position = new Vector3(transform.position.x, cam.position.y, cam.position.z);
	}

	// while blocked he stays where he is, and the action runs at once
	public void setMovement (Vector2 movePoint, Vector3 objectPosition, bool isObject) {
		this.movePoint = charBlocked ? (Vector2)transform.position : movePoint;
		this.objectPosition = objectPosition;
		moving = true;
		if (charBlocked) return;
		anim.Play("walk");
		faceTo(movePoint.x);
	}

	public void setCharacterState (string state) {
		anim.Play(state);
		if (state == "char_sleep" || state == "char_switch_alarm" || state == "cliveland_throw_alarm") {
			forbidToMove = true;
		}
	}

	public void flip () {
		transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}

	public void stopCharacter () {
		if (!moving) return;
		moving = false;
		scriptMoving = false;
		if (!charBlocked) anim.Play("stand");
	}

	public bool checkCurrentCharState (string state) {
		standAfterTalk();
		return anim.GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	// in Unity his talk clip ends: once no text is on screen, a talking Oddy stands
	void standAfterTalk () {
		if (game_interface.Instance.textOnScreen) return;
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("char_talk") || anim.GetCurrentAnimatorStateInfo(0).IsName("char_talk_noblink")) anim.Play("stand");
	}

	// the text's [[emo%NAME]] tag: NAME plays on his face
	public void setOddyEmotion (string text) {
		string emotion = text.Substring(text.IndexOf("[[emo%") + 6);
		oddyFace.Play(emotion.Substring(0, emotion.IndexOf("]]")));
	}
}
