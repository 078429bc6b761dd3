using UnityEngine;

// a service screen's room parameter: each press steps its quest variable (engine's constant name) to the next value
public class minigame_terminal_room_parameters : MonoBehaviour {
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
