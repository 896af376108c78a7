/*
 * Loads every text row into memory on first use of the singleton and looks texts up by key in the
 * chosen language's column. Each tab-separated line is a key followed by one cell per language.
 * The "@Languages" line names those languages in column order. The language is saved by its
 * display word, and a missing or unknown word falls back to column 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LanleLia.Save;

namespace LanleLia.Text
{
	/// <summary>The game's texts in each language, read from the shipped file texts.txt; the language chosen is the save key "Language".</summary>
	public class TextManager
	{
		static TextManager instance;

		string[] languages = new string[0];
		Dictionary<string, string[]> texts = new Dictionary<string, string[]>();
		Font font = new Font();

		public static TextManager GetInstance()
		{
			if (instance == null) instance = new TextManager();
			return instance;
		}

		TextManager()
		{
			foreach (string line in File.ReadAllLines(FindFile()))
			{
				if (line.Length == 0 || line.StartsWith("#")) continue;
				// A literal backslash-n in the file becomes a real line break before the line is
				// split on tabs.
				string[] cells = line.Replace("\\n", "\n").Split('\t');
				// cells[1..] drops the key, so index i in a text row matches index i in languages.
				if (cells[0] == "@Languages") languages = cells[1..];
				else texts[cells[0]] = cells[1..];
			}
		}

		/// <summary>The file is copied to the output folder as Data/LanleLia/Text/texts.txt; else it is looked for in the sources above.</summary>
		static string FindFile()
		{
			string shipped = Path.Combine(AppContext.BaseDirectory, "Data", "LanleLia", "Text", "texts.txt");
			if (File.Exists(shipped)) return shipped;
			// Walks up from the binary's folder to the filesystem root, checking each level for
			// the source copy.
			for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string source = Path.Combine(dir.FullName, "game", "LanleLia", "Text", "texts.txt");
				if (File.Exists(source)) return source;
			}
			throw new FileNotFoundException("LanleLia texts not found", shipped);
		}

		public virtual string GetText(string key)
		{
			int i = GetCurrentLanguageIndex();
			// A missing key, or a row too short for the language, returns the key itself. For
			// example, key "Title" with a one-cell row at language index 1 gives "Title".
			return texts.TryGetValue(key, out string[] row) && i < row.Length ? row[i] : key;
		}

		public virtual string GetCredits() { return GetText("CreditsText"); }

		public virtual Font GetCurrentFont() { return font; }

		public virtual string[] GetSupportedLanguages() { return languages; }

		/// <summary>
		/// IndexOf gives -1 for an unsaved or unknown word, and Max turns that into 0, the first
		/// language.
		/// </summary>
		public virtual int GetCurrentLanguageIndex() { return Math.Max(0, Array.IndexOf(languages, SaveMap.GetString("Language"))); }

		public virtual void setLanguageByDisplayWord(string word)
		{
			// Words not in the languages line are ignored, and the saved language stays as it was.
			if (Array.IndexOf(languages, word) >= 0) SaveMap.SetString("Language", word);
		}
	}
}
