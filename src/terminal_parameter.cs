using UnityEngine;

// a service screen's setting: each press steps its quest variable (engine's constant name) to the next value,
// wrapping after the last, and shows the value it holds
public class terminal_parameter : MonoBehaviour {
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
