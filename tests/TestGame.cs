// Shared test fixture: each test gets a fresh save folder and a new game started by the example's Host.
// Derive the test class from TestGame (xunit builds one per test), then call Run and Fight.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TestGame : IDisposable {
	public static Host host;
	public static StringWriter output;
	public static string dataDir;

	public TestGame () {
		dataDir = Path.Combine(Path.GetTempPath(), "healing-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("HEALING_DATA_DIR", dataDir);
		output = new StringWriter();
		Restart();
	}

	/// <summary>Starts the game again at the splash with the same save folder, as a player reopening it.</summary>
	public static void Restart () {
		typeof(GlobalState).GetField("hiddenInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		host = new Host(output);
		host.Start();
		UnityEngine.Random.InitState(1);
	}

	/// <summary>Runs the commands (one a line) and returns what they printed.</summary>
	public static string Run (string commands) {
		int start = output.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n')) {
			host.Execute(line.Trim());
		}
		return output.ToString().Substring(start);
	}

	/// <summary>Loads the main menu (managers), then the fight against bossIndex (-9000: the tutorial).</summary>
	public static string Fight (int bossIndex) {
		Engine.LoadScene("MainMenu");
		GlobalState.sharedInstance.selectedBossIndex = bossIndex;
		GlobalState.sharedInstance.tutorialMode = bossIndex < 0;
		Engine.LoadScene("main");
		return Run("wait 0.1");
	}

	public void Dispose () {
		Engine.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
