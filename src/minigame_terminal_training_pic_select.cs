using UnityEngine;

// the training room's picture: each press steps its quest variable (engine's constant name) to the next picture
public class minigame_terminal_training_pic_select : MonoBehaviour {
	public string variableName;
	public int valuesCount = 2;

	void Start () {
		showValue();
	}

	public void switchParameter () {
		engine.Instance.globalQuestVariables[variable()] = (engine.Instance.globalQuestVariables[variable()] + 1) % valuesCount;
		showValue();
	}

	void showValue () {
		GetComponent<Animator>().Play("value_" + engine.Instance.globalQuestVariables[variable()]);
	}

	int variable () {
		return (int)typeof(engine).GetField(variableName).GetValue(engine.Instance);
	}
}
