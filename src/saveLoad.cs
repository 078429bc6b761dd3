/*
 * Stores each record as JSON in its own file under Application.persistentDataPath: a save slot as
 * saveN.json (slot 2 is save2.json), and the options and episode data in fixed files. Writing
 * creates the directory first and overwrites any earlier file.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;

// saves, options and bought episodes on disc: one file each under Application.persistentDataPath
public static class saveLoad {

	public static void Save (dataForSave data, int slotNum) {
		write("save" + slotNum + ".json", data);
	}

	public static dataForSave Load (int slotNum) {
		return read<dataForSave>("save" + slotNum + ".json");
	}

	public static void SaveOptions (dataForOptions data) {
		write("options.json", data);
	}

	public static dataForOptions LoadOptions () {
		return read<dataForOptions>("options.json");
	}

	public static void Saveepsdata (epsdata data) {
		write("eps.json", data);
	}

	public static epsdata Loadepsdata () {
		return read<epsdata>("eps.json");
	}

	static void write (string fileName, object data) {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), JsonConvert.SerializeObject(data));
	}

	static T read<T> (string fileName) where T : class {
		string path = Path.Combine(Application.persistentDataPath, fileName);
		// An absent file gives null rather than an error, so callers must handle a slot that was
		// never saved.
		if (!File.Exists(path)) {
			return null;
		}
		return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
	}
}
