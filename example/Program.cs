// The host's part, which Unity does for the real game: starts at scene 0 and runs frames on typed commands.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Lets the set and call commands reach private and static members as well as public instance ones.
/// </summary>
public static class Program {
	const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static void Main() {
		Start();
		// Stops at the end of input or once Application.Quit has set Engine.quit, which is checked
		// before each line is read.
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null; ) Run(line);
	}

	public static void Start() {
		Engine.scenes.Clear();
		Engine.scenes.Add(("MainMenu", Scenes.MainMenu));
		Engine.scenes.Add(("Game", Scenes.Game));
		Engine.LoadLevel(0);
	}

	public static void Run(string line) {
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (a.FirstOrDefault()) {
				case null: break;
				// Seconds become whole frames: wait 1 at a frame time of 0.02 runs 50 frames, and
				// the loop stops early if a frame quits.
				case "wait": for (int i = (int)Math.Round(Number(a[1]) / Engine.frameTime); i > 0 && !Engine.quit; i--) Engine.Frame(); break;
				case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(a[1], true)); Engine.Frame(); break;
				// click also moves the pointer; Frame clears click at the end of the frame, while
				// mouse stays until it is changed.
				case "click": Engine.mouse = Engine.click = new Vector2(Number(a[1]), Number(a[2])); Engine.Frame(); break;
				case "mouse": Engine.mouse = new Vector2(Number(a[1]), Number(a[2])); Engine.Frame(); break;
				case "touch":
					// Commands give y from the top, as click does, but touch positions count from
					// the bottom: touch 100 200 began on the 800-pixel screen stores (100, 600).
					Input.touches.Add(new Touch { position = new Vector2(Number(a[1]), Screen.height - Number(a[2])), phase = Enum.Parse<TouchPhase>(a[3], true) });
					Engine.Frame();
					break;
				// The axis, button and platform commands run no frame; they take effect on the
				// next command that does.
				case "axis": Input.axes[a[1]] = Number(a[2]); break;
				case "button": if (a[2] == "on") Input.buttons.Add(a[1]); else Input.buttons.Remove(a[1]); break;
				case "platform": Application.platform = Enum.Parse<RuntimePlatform>(a[1], true); break;
				case "send":
					// With a fourth word the argument goes through Argument; without one no
					// argument is passed, and a missing receiver logs an error.
					if (a.Length > 3) Find(a[1]).SendMessage(a[2], Argument(a[3])); else Find(a[1]).SendMessage(a[2], SendMessageOptions.RequireReceiver);
					Engine.Frame();
					break;
				case "set": {
					var c = Part(a[1], a[2]);
					var field = c.GetType().GetField(a[3], Members);
					// The word is converted to the field's type, so set Soldier Status hp 50
					// stores the float 50.
					field.SetValue(c, Convert.ChangeType(a[4], field.FieldType, CultureInfo.InvariantCulture));
					break;
				}
				case "call": {
					var c = Part(a[1], a[2]);
					var method = c.GetType().GetMethod(a[3], Members);
					var args = method.GetParameters().Select((p, i) => Convert.ChangeType(a[4 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
					if (method.Invoke(c, args) is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
					Engine.Frame();
					break;
				}
				case "show": Show(Find(a[1])); break;
				case "gui": GUI.drawn.ForEach(Console.WriteLine); break;
				default: Console.WriteLine("unknown command: " + a[0]); break;
			}
		}
		catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
		Engine.Flush();
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Searches inactive objects too, unlike GameObject.Find, so show and send can reach hidden
	/// objects.
	/// </summary>
	static GameObject Find(string name) =>
		Engine.objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);

	static Component Part(string name, string type) => Find(name).GetComponent(type) ?? throw new ArgumentException($"no {type} on {name}");

	/// <summary>
	/// Tried in order: true or false gives a bool, a number gives a float, and any other word gives
	/// the object of that name.
	/// </summary>
	static object Argument(string s) =>
		bool.TryParse(s, out var b) ? b : float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : Find(s);

	static void Show(GameObject g) {
		Console.WriteLine($"{g.name} active={g.activeInHierarchy}");
		const BindingFlags shown = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
		foreach (var c in g.GetComponents<Component>()) {
			var t = c.GetType();
			var fields = t.GetFields(shown).Select(f => $"{f.Name}={Text(f.GetValue(c))}");
			var properties = t.GetProperties(shown).Where(p => p.GetIndexParameters().Length == 0).Select(p => $"{p.Name}={Text(p.GetValue(c))}");
			Console.WriteLine($"  {t.Name}: {string.Join(", ", fields.Concat(properties))}");
		}
	}

	/// <summary>
	/// Order matters: a string is enumerable and so is a dictionary, so both are matched before the
	/// IEnumerable case.
	/// </summary>
	static string Text(object v) => v switch {
		null => "null",
		string s => s,
		IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => $"{k}: {Text(d[k])}")) + "}",
		IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]",
		IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
		_ => v.ToString()
	};
}
