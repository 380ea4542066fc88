/*
 * Save and Load share one fixed path. Load replaces Manager.Instance.data wholesale, with a fresh
 * SaveData when no file exists yet, so a first run starts from defaults.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace com.talnero.Zigzag {
	/// <summary>
	/// Keeps Manager.Instance.data in a BinaryFormatter file under persistentDataPath.
	/// </summary>
	public static class SaveLoad {
		static string path {
			get { return Application.persistentDataPath + "/savedata.bin"; }
		}

		public static void Save () {
			// File.Create truncates any earlier save, so each Save writes the whole state.
			using (FileStream file = File.Create(path)) {
				new BinaryFormatter().Serialize(file, Manager.Instance.data);
			}
		}

		public static void Load () {
			if (File.Exists(path)) {
				using (FileStream file = File.OpenRead(path)) {
					Manager.Instance.data = (SaveData)new BinaryFormatter().Deserialize(file);
				}
			} else {
				Manager.Instance.data = new SaveData();
			}
		}
	}
}
