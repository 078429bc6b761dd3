// the options, as engine.saveOptionsToDisc fills them
[System.Serializable]
public class dataForOptions {
	public bool[] coffeeCheck;
	public bool musicOn;
	public bool tipsOn;
	public bool speechOn;
	public string selectedLanguage;
}
