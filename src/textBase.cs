// The game's texts, per language (game_interface.selectedLanguage: "EN" or "RU").
// Files: Resources/texts/common_EN.txt, common_RU.txt (always read) and episodeN_EN.txt, episodeN_RU.txt
// (N = 1, 2, 9: read by parseAdditionalText). One text a line, "id=text", LF line ends; empty lines and
// lines starting with "//" are skipped. A dialog phrase's id is [type%%]name^dialogSet^N (the speaker type
// before "%%" may be left out; setSubtitles.character_say reads it).
using System.Collections.Generic;
using UnityEngine;

public class textBase : MonoBehaviour {
	public static textBase Instance;

	private Dictionary<string, string> texts = new Dictionary<string, string>();	// "EN|id without type" -> text
	private Dictionary<string, string> fullIds = new Dictionary<string, string>();	// "EN|id without type" -> id as stored

	void Awake () {
		Instance = this;
		parseAdditionalText(0);
	}

	public string getTextByID (string textId, int lineLength = 30) {
		string key = findKey(textId);
		if (key == null) return "not_found";
		return wrap(texts[key], lineLength);
	}

	public string getTextFullID (string textId) {
		string key = findKey(textId);
		if (key == null) return "not_found";
		return fullIds[key];
	}

	public void parseAdditionalText (int epNum) {
		texts.Clear();
		fullIds.Clear();
		foreach (string lang in new string[]{"EN", "RU"}) {
			parseFile("texts/common_" + lang, lang);
			parseFile("texts/episode" + epNum + "_" + lang, lang);
		}
	}

	void parseFile (string path, string lang) {
		TextAsset file = (TextAsset)Resources.Load(path);
		if (file == null) return;
		foreach (string line in file.text.Split('\n')) {
			int eq = line.IndexOf('=');
			if (line.StartsWith("//") || eq < 0) continue;
			string id = line.Substring(0, eq);
			string key = lang + "|" + id.Substring(id.IndexOf("%%") < 0 ? 0 : id.IndexOf("%%") + 2);
			texts[key] = line.Substring(eq + 1);
			fullIds[key] = id;
		}
	}

	// the stored key of an id given with or without its type, or of its dialog set's first phrase
	string findKey (string textId) {
		if (textId == null) return null;
		if (textId.Contains("%%")) textId = textId.Substring(textId.IndexOf("%%") + 2);
		string key = game_interface.Instance.selectedLanguage + "|" + textId;
		if (texts.ContainsKey(key)) return key;
		if (!textId.Contains("^dialogSet^") && texts.ContainsKey(key + "^dialogSet^1")) return key + "^dialogSet^1";
		return null;
	}

	// wraps at word boundaries so that no line is longer than lineLength (a longer word keeps its own line)
	string wrap (string text, int lineLength) {
		string result = string.Empty;
		string line = string.Empty;
		foreach (string word in text.Split(' ')) {
			if (line.Length > 0 && line.Length + 1 + word.Length > lineLength) {
				result += line + "\n";
				line = word;
			} else {
				line += (line.Length > 0 ? " " : string.Empty) + word;
			}
		}
		return result + line;
	}
}
