// The language files: a text for every key the game asks for, and the language choice in the settings.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using SmartLocalization;
using UnityEngine;
using Xunit;

public class LanguageTests : TestGame {
	/// <summary>
	/// CallerFilePath fills in this source file's path at compile time, so src is found next to
	/// tests whatever the working directory is.
	/// </summary>
	static string SourceFolder ([CallerFilePath] string path = "") {
		return Path.Combine(Path.GetDirectoryName(path), "..", "src");
	}

	// The literal keys of GetTextValue("...") in src/, and the boss keys: a manager with no language
	// loaded answers every key with the key itself, so the roster built with it holds its keys.
	static List<string> Keys () {
		var keys = new List<string>();
		foreach (string file in Directory.GetFiles(SourceFolder(), "*.cs")) {
			// Only literal string arguments match, so keys built at run time are missed; the boss
			// keys are added below for that reason.
			foreach (Match m in Regex.Matches(File.ReadAllText(file), "GetTextValue\\s*\\(\\s*\"([^\"]+)\"\\s*\\)")) {
				keys.Add(m.Groups[1].Value);
			}
		}
		ResourceProvider rp = ResourceProvider.sharedInstance;
		LanguageManager loaded = rp.languageManager;
		rp.languageManager = new GameObject("NoLanguage").AddComponent<LanguageManager>();
		foreach (int index in System.Enum.GetValues(typeof(InnerBossOrder))) {
			InnerBoss b = InnerBoss.BossAtIndex(index);
			// Name and long description, then only as many debuff strings as the boss has; for
			// example, two debuffs give four keys.
			keys.AddRange(new[] { b.name, b.longDescription, b.debuffString, b.debuffString1, b.debuffString2 }.Take(2 + b.numberOfDebuffs));
		}
		// The loaded manager is put back so the test goes on in the real language.
		rp.languageManager = loaded;
		// A key used in several files is checked once.
		return keys.Distinct().ToList();
	}

	[Fact]
	public void EveryKeyHasATextInEveryLanguage () {
		Run("wait 2");
		List<string> keys = Keys();
		Assert.Contains("Tutorial.Step4", keys);
		Assert.Contains("Boss.Tutorial.Name", keys);
		Assert.Contains("Boss.14.Debuff1", keys);
		LanguageManager lm = ResourceProvider.sharedInstance.languageManager;
		foreach (string code in new[] { "en", "fr-FR", "de", "es", "ja", "ru-RU" }) {
			lm.ChangeLanguage(code);
			foreach (string key in keys) {
				string text = lm.GetTextValue(key);
				// A key answered with itself or with blank text counts as missing.
				Assert.True(text != key && text.Trim() != "", code + " has no text for " + key);
			}
		}
	}

	[Fact]
	public void ChosenLanguageRelocalizesTheMenuAndSurvivesARestart () {
		string before = Run("wait 2\nshow");
		Assert.Contains("\n  " + ResourceProvider.sharedInstance.languageManager.GetTextValue("MainMenu.Play") + "\n", before);
		string shown = Run("click Settings\nclick Language\nclick Russian\nclick Confirm\nclick Settings\nshow");
		Assert.Contains("\n  Играть\n  Обучение\n  Таланты\n  Настройки\n  Убрать рекламу\n", shown);
		Assert.Contains("\n  Язык\n", shown);
		Assert.Equal("ru-RU", PlayerPrefs.GetString("lang"));
		MainMenuSceneManager menu = Object.FindObjectOfType<MainMenuSceneManager>();
		// Russian switches the menu to the Russian font as well as to Russian text.
		Assert.Same(ResourceProvider.sharedInstance.russianFont, menu.playButtonText.font);

		Restart();
		Assert.Contains("\n  Играть\n", Run("wait 2\nshow"));
		// The choice saved under "lang" is loaded again at start.
		Assert.Equal("ru-RU", ResourceProvider.sharedInstance.languageManager.LoadedLanguage);
		Assert.Same(ResourceProvider.sharedInstance.russianFont, Object.FindObjectOfType<MainMenuSceneManager>().playButtonText.font);
	}
}
