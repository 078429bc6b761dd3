// a saved game, as engine.saveGameToDisc fills it
[System.Serializable]
public class dataForSave {
	/// <summary>
	/// saveLoad writes each field here as JSON by name, so a field missing from an older file loads
	/// as its default; mainmenu.refreshSlots shows currentDate as a filled slot's label.
	/// </summary>
	public string currentDate;
	public string[,,] objectConditions;
	public string afterAction;
	public string currentScene;
	public string previousScene;
	public float characterPosX;
	public float characterPosY;
	public float characterPosZ;
	public bool[] sceneInited;
	public int[] globalQuestVariables;
	public int globalCurrentSceneNum;
	public int currentInventoryOffset;
	public string[] tasks;
	public int gameTime;
	public bool[] progressChecked;
	public bool specialMode;
	public float[] currentCameraPositionsX;
	public float[] savedCharacterPosX;
	public float[] savedCharacterPosY;
	public string currentMusic;
	public string[] currentInventory;
}
