using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example at its menu, with a PlayerPrefs file of its own, and drives it by typed commands.
public abstract class GameTest {
	readonly StringWriter output = new();

	protected GameTest() {
		var prefs = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
		File.Delete(prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Console.SetOut(output);
		(Time.timeScale, AudioListener.volume, Application.platform, Screen.width, Screen.height) = (1, 1, RuntimePlatform.LinuxPlayer, 1280, 800);
		(Engine.quit, Engine.mouse, EnemyFakeAI.playerDead) = (false, null, false);
		Input.axes.Clear();
		Input.buttons.Clear();
		Program.Start();
	}

	// Runs the commands and returns what they printed.
	protected string Do(params string[] commands) {
		output.GetStringBuilder().Clear();
		foreach (var c in commands) Program.Run(c);
		return output.ToString();
	}

	protected static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
	protected static T Get<T>(string name) => Find(name).GetComponent<T>();
	protected static bool Active(params string[] names) => names.All(n => Find(n)?.activeInHierarchy == true);
	protected static bool Drawn(string start) => GUI.drawn.Any(l => l.StartsWith(start));
	protected static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;
}
