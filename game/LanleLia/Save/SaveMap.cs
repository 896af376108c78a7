/*
 * Holds every save value as a string in one dictionary. Typed setters write invariant-culture text
 * and typed getters parse it back. A getter for a missing or unparsable key returns the type's
 * default (0, "" or false) rather than failing. Slot data lives under a "SlotN_" key prefix, so a
 * slot can be cleared, or copied out as a prefix-free Hashtable and inserted under another slot's
 * prefix.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace LanleLia.Save
{
	/// <summary>The save data: keys "SlotN_name" for a slot's game, slot-less keys for settings. SaveManager writes it to disk.</summary>
	public static class SaveMap
	{
		internal static Dictionary<string, string> data = new Dictionary<string, string>();

		static string SlotPrefix(string slot) { return "Slot" + slot + "_"; }

		public static bool HasKey(string key) { return data.ContainsKey(key); }

		public static void SetInt(string key, int val) { data[key] = val.ToString(CultureInfo.InvariantCulture); }
		/// <summary>
		/// The "R" round-trip format keeps enough digits for GetFloat to parse back the same float.
		/// </summary>
		public static void SetFloat(string key, float val) { data[key] = val.ToString("R", CultureInfo.InvariantCulture); }
		/// <summary>
		/// null is stored as "", the same value GetString returns for a missing key; only HasKey
		/// tells the two apart.
		/// </summary>
		public static void SetString(string key, string val) { data[key] = val ?? ""; }
		public static void SetBool(string key, bool val) { data[key] = val ? "true" : "false"; }
		public static void SetLong(string key, long val) { data[key] = val.ToString(CultureInfo.InvariantCulture); }

		public static int GetInt(string key) { int v; return data.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static float GetFloat(string key) { float v; return data.TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
		public static string GetString(string key) { return data.TryGetValue(key, out string s) ? s : ""; }
		/// <summary>
		/// Only the exact text "true" reads as true; any other stored text is false.
		/// </summary>
		public static bool GetBool(string key) { return data.TryGetValue(key, out string s) && s == "true"; }
		public static long GetLong(string key) { long v; return data.TryGetValue(key, out string s) && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0L; }

		public static void DeleteAll() { data.Clear(); }

		public static void RemoveAllDataForSlot(string slot)
		{
			string prefix = SlotPrefix(slot);
			// The keys are copied to a list first, because removing from data while enumerating it
			// would throw.
			foreach (string key in new List<string>(data.Keys))
				if (key.StartsWith(prefix)) data.Remove(key);
		}

		/// <summary>A slot's data with slot-relative names ("GameStarted"), so it can be inserted into another slot.</summary>
		public static Hashtable GetHashTableForSlot(int slot)
		{
			string prefix = SlotPrefix(slot.ToString());
			Hashtable table = new Hashtable();
			// Example: for slot 1, "Slot1_GameStarted" becomes "GameStarted". Keys of slot 10
			// start "Slot10_", which does not match "Slot1_".
			foreach (KeyValuePair<string, string> pair in data)
				if (pair.Key.StartsWith(prefix)) table[pair.Key.Substring(prefix.Length)] = pair.Value;
			return table;
		}

		public static void InsertHashTableForSlot(int slot, Hashtable table)
		{
			string prefix = SlotPrefix(slot.ToString());
			// The cast expects string values, as GetHashTableForSlot produces. Keys in the table
			// overwrite the target slot's keys, and the slot's other keys stay.
			foreach (DictionaryEntry entry in table)
				data[prefix + entry.Key] = (string)entry.Value;
		}
	}
}
