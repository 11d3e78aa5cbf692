// Stand-in for the SmartLocalization plug-in: reads the game's Languages/<code>.txt files (UTF-8 Key=Value lines, # comments, \n = line break).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization {
	public class LanguageManager : MonoBehaviour {
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public static LanguageManager Instance {
			get {
				if (instance == null) {
					GameObject go = new GameObject("LanguageManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<LanguageManager>();
				}
				return instance;
			}
		}

		public string LoadedLanguage { get; private set; }

		public void ChangeLanguage(string languageCode) {
			Dictionary<string, string> loaded = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Languages", languageCode + ".txt"))) {
				int eq = line.IndexOf('=');
				if (line.StartsWith("#") || eq < 0) continue;
				loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
			texts = loaded;
			LoadedLanguage = languageCode;
		}

		// A key missing from the loaded language comes back as the key itself.
		public string GetTextValue(string key) {
			string value;
			return texts.TryGetValue(key, out value) ? value : key;
		}
	}
}
