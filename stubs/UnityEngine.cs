// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts call, behaving as
// Unity does, plus the little the host (example/) needs: Engine builds scenes, runs frames, takes input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Num = System.Numerics;

namespace UnityEngine {

public class Object {
	internal bool destroyed;
	public virtual string name { get; set; }
	internal virtual bool Gone => destroyed;
	public static implicit operator bool(Object o) => o is not null && !o.Gone;
	public override string ToString() => $"{name} ({GetType().FullName})";
	/// <summary>
	/// Only a GameObject can be destroyed here, because a component fails the cast; Unity can also
	/// destroy a single component.
	/// </summary>
	public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

	public static Object[] FindObjectsOfType(Type type) {
		var found = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
		var array = Array.CreateInstance(type, found.Length);
		Array.Copy(found, array, found.Length);
		return (Object[])array;
	}

	// Copies a GameObject and its components into the scene; references to the original's parts point at the copy's.
	public static T Instantiate<T>(T original) where T : Object {
		// Only a GameObject can be copied here: a component fails this cast, whereas Unity copies
		// the component's whole object and returns the copy's matching component.
		var source = (GameObject)(Object)original;
		var copy = new GameObject(source.name + "(Clone)");
		copy.SetActive(source.activeInHierarchy);
		copy.components.Clear();
		var map = new Dictionary<object, object> { [source] = copy };
		foreach (var c in source.components) {
			var k = (Component)c.MemberwiseClone();
			k.gameObject = copy;
			k.started = false;
			map[c] = k;
			copy.components.Add(k);
		}
		foreach (var k in copy.components)
			for (var t = k.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(k) is object v && map.TryGetValue(v, out var n)) f.SetValue(k, n);
		return (T)(Object)copy;
	}
}

public sealed class GameObject : Object {
	internal readonly List<Component> components = new();
	bool active = true;
	public GameObject(string name) { this.name = name; AddComponent<Transform>(); Engine.objects.Add(this); }
	public Transform transform => (Transform)components[0];
	public GUITexture guiTexture => GetComponent<GUITexture>();
	public bool activeInHierarchy => active;
	public void SetActive(bool value) => active = value;
	public void SetActiveRecursively(bool state) => active = state;
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
	public T[] GetComponents<T>() => components.OfType<T>().ToArray();
	public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.active && g.name == name);
	public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, null, options);
	public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Send(methodName, new[] { value }, options);

	/// <summary>
	/// Calls the receivers even when the object is inactive, whereas Unity sends no message to an
	/// inactive object.
	/// </summary>
	void Send(string methodName, object[] args, SendMessageOptions options) {
		bool received = false;
		foreach (var c in components.ToArray()) received |= Engine.Call(c, methodName, args);
		if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
	}
}

public class Component : Object {
	internal bool started;
	public GameObject gameObject { get; internal set; }
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	internal override bool Gone => gameObject.destroyed;
	public Transform transform => gameObject.transform;
	public Animation animation => GetComponent<Animation>();
	public AudioSource audio => GetComponent<AudioSource>();
	public GUITexture guiTexture => GetComponent<GUITexture>();
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	internal virtual void Tick() { }
}

public class MonoBehaviour : Component {
	public static void print(object message) => Debug.Log(message);

	public void Invoke(string methodName, float time) {
		if (Engine.Method(GetType(), methodName, 0) == null)
			Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
		else Engine.invokes.Add((this, methodName, Engine.time + time));
	}

	public Coroutine StartCoroutine(IEnumerator routine) {
		var c = new Coroutine { owner = this, routine = routine };
		c.Step();
		if (!c.done) Engine.coroutines.Add(c);
		return c;
	}
}

public sealed class Coroutine {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal Coroutine inner;
	internal bool done;
	internal double due;
	internal int frame;
	internal bool Ready => (inner == null || inner.done) && Engine.time >= due - 1e-4 && Engine.frameCount >= frame;

	internal void Step() {
		try { done = !routine.MoveNext(); }
		catch (Exception e) { done = true; Engine.LogException(e, owner, "coroutine"); }
		if (done) return;
		inner = routine.Current as Coroutine;
		due = routine.Current is WaitForSeconds w ? Engine.time + w.seconds : 0;
		frame = Engine.frameCount + 1;
	}
}

public sealed class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Transform : Component {
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 localScale = new Vector3(1, 1, 1);
	public Vector3 eulerAngles { get => rotation.euler; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
	public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
}

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z) { }
	internal Num.Vector3 v => new Num.Vector3(x, y, z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.v + b.v);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.v - b.v);
	public static float Distance(Vector3 a, Vector3 b) => Num.Vector3.Distance(a.v, b.v);

	public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
		var d = target.v - current.v;
		var length = d.Length();
		return length <= maxDistanceDelta || length == 0 ? target : new Vector3(current.v + d / length * maxDistanceDelta);
	}

	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
}

public struct Quaternion {
	internal Num.Quaternion q;
	Quaternion(Num.Quaternion q) { this.q = q; }
	public static Quaternion identity => new Quaternion(Num.Quaternion.Identity);
	public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(Num.Vector3.Transform(point.v, rotation.q));
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(Num.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));

	// Rotates about z, then x, then y, as Unity does.
	public static Quaternion Euler(float x, float y, float z) {
		Num.Quaternion Axis(Num.Vector3 axis, float degrees) => Num.Quaternion.CreateFromAxisAngle(axis, degrees * MathF.PI / 180);
		return new Quaternion(Axis(Num.Vector3.UnitY, y) * Axis(Num.Vector3.UnitX, x) * Axis(Num.Vector3.UnitZ, z));
	}

	// +z along forward, +y as near to up as it can be.
	public static Quaternion LookRotation(Vector3 forward) {
		var z = Num.Vector3.Normalize(forward.v);
		var x = Num.Vector3.Normalize(Num.Vector3.Cross(Num.Vector3.UnitY, z));
		var y = Num.Vector3.Cross(z, x);
		if (!float.IsFinite(x.X)) return identity;
		return new Quaternion(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
	}

	internal Vector3 euler {
		get {
			var f = Num.Vector3.Transform(Num.Vector3.UnitZ, q);
			var r = Num.Vector3.Transform(Num.Vector3.UnitX, q);
			var u = Num.Vector3.Transform(Num.Vector3.UnitY, q);
			static float Degrees(float radians) { var d = radians * 180 / MathF.PI; return d < 0 ? d + 360 : d + 0f; }
			return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.Y, -1, 1))), Degrees(MathF.Atan2(f.X, f.Z)), Degrees(MathF.Atan2(r.Y, u.Y)));
		}
	}

	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", q.X, q.Y, q.Z, q.W);
}

public struct Matrix4x4 {
	internal Num.Matrix4x4 m;
	public static Matrix4x4 identity => new Matrix4x4 { m = Num.Matrix4x4.Identity };
	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) =>
		new Matrix4x4 { m = Num.Matrix4x4.CreateScale(s.v) * Num.Matrix4x4.CreateFromQuaternion(q.q) * Num.Matrix4x4.CreateTranslation(pos.v) };
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	internal bool Contains(float px, float py) => px >= x && px < x + width && py >= y && py < y + height;

	internal Rect Transformed(Matrix4x4 matrix) {
		var a = Num.Vector3.Transform(new Num.Vector3(x, y, 0), matrix.m);
		var b = Num.Vector3.Transform(new Num.Vector3(x + width, y + height, 0), matrix.m);
		return new Rect(a.X, a.Y, b.X - a.X, b.Y - a.Y);
	}

	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
}

public static class Mathf {
	public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Random {
	static readonly System.Random random = new System.Random();
	public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time {
	public static float deltaTime { get; internal set; }
	public static float timeScale = 1;
}

public static class Input {
	// Set by the host for one frame (keysDown, touches) or until changed (axes, buttons).
	public static readonly HashSet<KeyCode> keysDown = new();
	public static readonly Dictionary<string, float> axes = new();
	public static readonly HashSet<string> buttons = new();
	public static readonly List<Touch> touches = new();
	public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	public static bool GetKeyDown(string name) => Enum.TryParse<KeyCode>(name, true, out var key) && keysDown.Contains(key);
	/// <summary>
	/// An axis never set gives 0 here, and GetButton gives false, whereas Unity throws an
	/// ArgumentException for an axis or button not set up.
	/// </summary>
	public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
	public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
	public static int touchCount => touches.Count;
	public static Touch GetTouch(int index) => touches[index];
}

public struct Touch {
	public Vector2 position;
	public TouchPhase phase;
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public enum KeyCode { Escape = 27, P = 112 }
public enum RuntimePlatform { WindowsPlayer = 2, Android = 11, LinuxPlayer = 13 }
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public enum PlayMode { StopSameLayer, StopAll }
public enum WrapMode { Default = 0, Loop = 2 }
public sealed class HideInInspector : Attribute { }

public static class Application {
	/// <summary>
	/// Starts as LinuxPlayer and changes only when the host sets it; Unity's is read-only and
	/// reports the platform actually running.
	/// </summary>
	public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	public static string loadedLevelName { get; internal set; }
	public static void LoadLevel(int index) => Engine.pending = index;
	/// <summary>
	/// An unknown name gives index -1, so nothing loads and nothing is logged, whereas Unity logs
	/// an error.
	/// </summary>
	public static void LoadLevel(string name) => Engine.pending = Engine.scenes.FindIndex(s => s.name == name);
	public static void Quit() { Debug.Log("Application.Quit"); Engine.quit = true; }
	/// <summary>
	/// Logs the address instead of opening it.
	/// </summary>
	public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
}

public static class Screen {
	/// <summary>
	/// Fixed at 1280 by 800 unless changed, whereas Unity's read-only values report the real
	/// screen.
	/// </summary>
	public static int width = 1280, height = 800;
}

public static class Handheld {
	/// <summary>
	/// Logs instead of vibrating.
	/// </summary>
	public static void Vibrate() => Debug.Log("Handheld.Vibrate");
}

public static class AudioListener {
	public static float volume = 1;
}

// Kept in a small file, PLAYERPREFS_FILE or PlayerPrefs.txt in the working folder, so a new start restores them.
public static class PlayerPrefs {
	static string File => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
	static Dictionary<string, int> Load() =>
		System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
	public static bool HasKey(string key) => Load().ContainsKey(key);
	public static int GetInt(string key) => Load().GetValueOrDefault(key);
	public static void SetInt(string key, int value) {
		var prefs = Load();
		prefs[key] = value;
		System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
	}
}

public static class Debug {
	public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
	public static void LogError(object message) => Engine.Log("Error: " + message);
}

public static class GUI {
	public static Matrix4x4 matrix = Matrix4x4.identity;
	// What OnGUI drew in the last frame, a line a call, in screen pixels from the top left.
	public static readonly List<string> drawn = new();

	static Rect Draw(string what, string name, Rect position) {
		var r = position.Transformed(matrix);
		drawn.Add($"{what} {name} {r}");
		return r;
	}

	/// <summary>
	/// The text argument is ignored; the record names the style instead.
	/// </summary>
	public static bool Button(Rect position, string text, GUIStyle style) {
		var r = Draw("Button", style.name, position);
		if (Engine.click is not Vector2 c || !r.Contains(c.x, c.y)) return false;
		Engine.click = null;
		return true;
	}

	public static void DrawTexture(Rect position, Texture image) => Draw("DrawTexture", image.name, position);
	public static void Box(Rect position, string text, GUIStyle style) => Draw("Box", style.name, position);
}

public sealed class GUISkin : Object {
	public GUIStyle[] customStyles;
	/// <summary>
	/// An unknown name throws from First here, whereas Unity logs a warning and returns a fallback
	/// style.
	/// </summary>
	public GUIStyle GetStyle(string styleName) => customStyles.First(s => s.name == styleName);
}

public sealed class GUIStyle {
	public string name;
	public GUIStyleState normal = new();
}

public sealed class GUIStyleState {
	public Texture2D background;
}

public class Texture : Object {
	public int width, height;
}

public sealed class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public sealed class GUITexture : Component {
	internal bool over;
	public Rect pixelInset;
	public Texture texture;
	public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	/// <summary>
	/// Tests against pixelInset alone; Unity also offsets the texture by its transform's position,
	/// given in viewport units.
	/// </summary>
	public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition.x, screenPosition.y);
}

public sealed class AudioSource : Component {
	public bool isPlaying { get; private set; }
	/// <summary>
	/// Only sets the flag; no sound is played.
	/// </summary>
	public void Play() => isPlaying = true;
	public void Pause() => isPlaying = false;
}

public sealed class Animator : Component {
	public readonly Dictionary<string, float> values = new();
	public void SetFloat(string name, float value) => values[name] = value;
}

public sealed class AnimationClip : Object { }

public sealed class AnimationState {
	public int layer;
	public WrapMode wrapMode;
}

public sealed class Animation : Component {
	readonly Dictionary<string, AnimationState> states = new();
	public string playing { get; private set; }
	/// <summary>
	/// Ignores the mode and returns true for any name, whereas Unity returns false when the object
	/// has no such clip.
	/// </summary>
	public bool Play(string animation, PlayMode mode) { playing = animation; return true; }
	public void Stop() => playing = null;
	public void Stop(string name) { if (playing == name) playing = null; }
	public bool IsPlaying(string name) => playing == name;
	/// <summary>
	/// Makes a state for any name, whereas Unity gives null for a clip the object lacks.
	/// </summary>
	public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
}

public sealed class NavMeshAgent : Component {
	bool hasPath;
	Vector3 target;
	public float speed = 3.5f;
	public bool isStopped { get; private set; }
	public Vector3 destination { get => target; set { target = value; hasPath = true; } }
	public void Stop(bool stopUpdates) => isStopped = true;
	public void Resume() => isStopped = false;
	/// <summary>
	/// Walks straight toward the destination at speed, with no navmesh, obstacles, acceleration or
	/// turning; Stop ignores its argument.
	/// </summary>
	internal override void Tick() {
		if (hasPath && !isStopped) transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
	}
}

public sealed class ParticleSystem : Component {
	public int maxParticles;
}

// The host's side: the scene's objects, the scenes it can build, one frame as Unity runs it, and the log.
public static class Engine {
	public static readonly List<GameObject> objects = new();
	public static readonly List<(string name, Action build)> scenes = new();
	public static readonly float frameTime = 0.02f;
	public static Vector2? mouse, click;
	public static bool quit;
	internal static double time;
	internal static int frameCount, pending = -1;
	internal static readonly List<GameObject> doomed = new();
	internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new();
	internal static readonly List<Coroutine> coroutines = new();
	static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
	static float fixedTime;
	static string lastLine;
	static int repeats;

	public static void LoadLevel(int index) {
		foreach (var g in objects.ToArray()) Kill(g);
		invokes.Clear();
		coroutines.Clear();
		pending = -1;
		Application.loadedLevelName = scenes[index].name;
		Log($"Loaded scene {index} {scenes[index].name}");
		scenes[index].build();
	}

	static void Kill(GameObject g) {
		if (g.destroyed) return;
		foreach (var c in g.components) Call(c, "OnDestroy");
		g.destroyed = true;
		objects.Remove(g);
	}

	static bool Live(Component c) => c && c.gameObject.activeInHierarchy;

	static void Each(Component[] all, string message) {
		foreach (var c in all) if (c is MonoBehaviour && c.started && Live(c)) Call(c, message);
	}

	public static void Frame() {
		frameCount++;
		Time.deltaTime = frameTime * Time.timeScale;
		time += Time.deltaTime;
		var all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
		foreach (var c in all) if (c is MonoBehaviour && !c.started && Live(c)) { c.started = true; Call(c, "Start"); }
		for (fixedTime += Time.deltaTime; fixedTime >= frameTime; fixedTime -= frameTime) Each(all, "FixedUpdate");
		var pointer = mouse is Vector2 m ? new Vector3(m.x, Screen.height - m.y, 0) : new Vector3(-1, -1, 0);
		foreach (var t in all.OfType<GUITexture>().Where(Live)) {
			bool over = t.HitTest(pointer);
			if (over != t.over) t.gameObject.SendMessage(over ? "OnMouseEnter" : "OnMouseExit", SendMessageOptions.DontRequireReceiver);
			t.over = over;
			if (over && click != null) {
				t.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
				t.gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			}
		}
		Each(all, "Update");
		foreach (var c in all) if (Live(c)) c.Tick();
		foreach (var i in invokes.ToArray())
			if (time >= i.due - 1e-4) { invokes.Remove(i); if (i.target) Call(i.target, i.method); }
		foreach (var c in coroutines.ToArray())
			if (c.done || !c.owner) coroutines.Remove(c);
			else if (c.Ready) c.Step();
		GUI.drawn.Clear();
		foreach (var c in all) if (c is MonoBehaviour && Live(c)) { GUI.matrix = Matrix4x4.identity; Call(c, "OnGUI"); }
		foreach (var g in doomed.ToArray()) Kill(g);
		doomed.Clear();
		if (pending >= 0) LoadLevel(pending);
		Input.keysDown.Clear();
		Input.touches.Clear();
		click = null;
	}

	// Calls a method of any access by name, as Unity's messages do; false when the target has none.
	internal static bool Call(object target, string name, object[] args = null) {
		var method = Method(target.GetType(), name, args?.Length ?? 0);
		if (method == null) return false;
		try {
			var result = method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			if (result is IEnumerator routine && target is MonoBehaviour b) b.StartCoroutine(routine);
		}
		catch (TargetInvocationException e) { LogException(e.InnerException, target, name); }
		return true;
	}

	// The method of that name taking the most of the given arguments, none or more.
	internal static MethodInfo Method(Type type, string name, int arguments) {
		if (!methods.TryGetValue((type, name, arguments), out var method))
			methods[(type, name, arguments)] = method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(x => x.Name == name && x.GetParameters().Length <= arguments).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
		return method;
	}

	internal static void LogException(Exception e, object target, string where) =>
		Log($"{e.GetType().Name}: {e.Message} ({target.GetType().Name}.{where})");

	// Prints a line; a line repeated at once is counted, not printed again, until Flush.
	public static void Log(string line) {
		if (line == lastLine) { repeats++; return; }
		Flush();
		Console.WriteLine(lastLine = line);
	}

	public static void Flush() {
		if (repeats > 0) Console.WriteLine($"  (the line above {repeats} more times)");
		repeats = 0;
		lastLine = null;
	}
}
}
