using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace LanleLia.Save
{
	/// <summary>Writes the SaveMap to a JSON file under Application.persistentDataPath and reads it back.</summary>
	public class SaveManager
	{
		public int slotChoosed;

		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "save.json"); } }

		public virtual void Save()
		{
			// Writes the whole map each time. WriteAllText replaces the file's previous content.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(SaveMap.data, new JsonSerializerOptions { WriteIndented = true }));
		}

		/// <summary>Replaces the SaveMap with the file's data (empty if there is no file).</summary>
		public static void Load()
		{
			// No file gives an empty map. Malformed JSON throws from Deserialize.
			SaveMap.data = File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
				: new Dictionary<string, string>();
		}
	}
}
