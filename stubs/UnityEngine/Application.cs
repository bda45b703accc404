// Stand-in for the Unity engine (UnityEngine), written for this project: no rendering, no physics.
// Application and scenes, Time, Input, Screen, SystemInfo, PlayerPrefs, Debug, WWW and assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine {

public static class Application {
	internal static bool quit;
	internal static string url;
	public static int loadedLevel { get; internal set; } = -1;
	public static string loadedLevelName { get; internal set; } = "";
	public static bool isLoadingLevel { get { return Engine.loads.Count > 0; } }
	/// <summary>
	/// Fixed at false in this stub, unlike Unity, which gives true while the game runs inside the
	/// Editor.
	/// </summary>
	public static bool isEditor { get { return false; } }
	public static void LoadLevel(int index) { Engine.RequestLoad(index, null, false); }
	public static void LoadLevel(string name) { Engine.RequestLoad(-1, name, false); }
	public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index, null, true); }
	public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(-1, name, true); }
	// Recorded for the host (Host.QuitRequested); PlayerPrefs are written as on a real quit.
	public static void Quit() { quit = true; PlayerPrefs.Save(); }
	/// <summary>
	/// Only stores the address for the host to read; Unity opens it in the system's browser.
	/// </summary>
	public static void OpenURL(string url) { Application.url = url; }
}

public sealed class AsyncOperation {
	internal int index, frame;
	internal bool done, async;
	public bool isDone { get { return done; } }
	public float progress { get; internal set; }
}

public static class Time {
	internal static float t, dt, scale = 1;
	internal static bool inFixed;
	public static float time { get { return t; } }
	public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
	public static float fixedDeltaTime { get; set; } = 0.02f;
	public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
	public static int frameCount { get; internal set; }
	internal static void Advance(float real) { dt = real * scale; t += dt; }
	internal static void Reset() { t = dt = 0; scale = 1; fixedDeltaTime = 0.02f; frameCount = 0; inFixed = false; }
}

public enum KeyCode {
	None = 0, Escape = 27, Space = 32, R = 114, X = 120, Mouse0 = 323, Mouse1
}

// Set by the host for the next frame: a key is down for one frame, held until a physics step has
// run with it held (so FixedUpdate sees it), and up the frame after that.
public static class Input {
	static HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
	internal static bool stepped;
	static Dictionary<string, float> axes = new Dictionary<string, float>(), nextAxes = new Dictionary<string, float>();
	static Vector3 mouse, nextMouse;
	static List<string> sticks = new List<string>();
	internal static void Press(KeyCode k) { queued.Add(k); }
	internal static void SetAxis(string name, float v) { nextAxes[name] = v; }
	internal static void SetMouse(float x, float y) { nextMouse = new Vector3(x, y, 0); }
	internal static void AddJoystick(string name) { sticks.Add(name); }
	internal static void NextFrame() {
		if (stepped) held.Clear();
		stepped = false;
		down = queued;
		held.UnionWith(queued);
		queued = new HashSet<KeyCode>();
		foreach (KeyValuePair<string, float> kv in nextAxes) axes[kv.Key] = kv.Value;
		nextAxes.Clear();
		mouse = nextMouse;
	}
	internal static void Reset() {
		queued.Clear(); down.Clear(); held.Clear(); axes.Clear(); nextAxes.Clear(); sticks.Clear();
		stepped = false;
		mouse = nextMouse = Vector3.zero;
	}
	public static bool GetKey(KeyCode key) { return held.Contains(key); }
	public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
	/// <summary>
	/// An axis name that was never set gives 0 in this stub, unlike Unity, which throws an
	/// ArgumentException for an axis that is not set up in the input settings.
	/// </summary>
	public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
	public static Vector3 mousePosition { get { return mouse; } }
	public static string[] GetJoystickNames() { return sticks.ToArray(); }
}

public struct Resolution {
	public int width, height;
}

public static class Screen {
	static int w = 1280, h = 720;
	static Resolution R(int w, int h) { return new Resolution { width = w, height = h }; }
	public static int width { get { return w; } }
	public static int height { get { return h; } }
	/// <summary>
	/// A fixed list of three modes in this stub, whatever the machine; Unity lists the modes the
	/// monitor supports.
	/// </summary>
	public static Resolution[] resolutions { get { return new[] { R(640, 480), R(1280, 720), R(1920, 1080) }; } }
	/// <summary>
	/// The fullscreen flag is ignored here, and width and height change at once; Unity applies the
	/// new mode only when the current frame has finished.
	/// </summary>
	public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
	internal static void Reset() { w = 1280; h = 720; }
}

public enum DeviceType { Unknown, Handheld, Console, Desktop }

// The real machine as a desktop, unless Host.Device names an "ouya" or an "android" device.
public static class SystemInfo {
	static string Dev { get { return (Host.Device ?? "").ToLowerInvariant(); } }
	public static DeviceType deviceType { get { return Dev == "ouya" || Dev == "android" ? DeviceType.Handheld : DeviceType.Desktop; } }
	public static string deviceModel { get { return Dev == "ouya" ? "OUYA OUYA CONSOLE" : Dev == "android" ? "Android Phone" : "PC"; } }
	public static string operatingSystem { get { return Dev == "ouya" ? "Android OS 4.1.2" : Dev == "android" ? "Android OS 4.2.2" : Environment.OSVersion.ToString(); } }
}

// A real store in the file named by PLAYERPREFS_FILE (default PlayerPrefs.json), read at first use, written on Save.
public static class PlayerPrefs {
	sealed class Store {
		public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
		public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
		public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
	}
	static Store s;
	static string Path { get { string f = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); return string.IsNullOrEmpty(f) ? "PlayerPrefs.json" : f; } }
	static Store S {
		get {
			if (s == null) {
				try { s = File.Exists(Path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(Path)) : null; }
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + Path + ": " + e.Message); }
				if (s == null) s = new Store();
			}
			return s;
		}
	}
	internal static void Reload() { s = null; }
	static void Drop(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
	public static void SetInt(string key, int value) { Drop(key); S.ints[key] = value; }
	public static void SetFloat(string key, float value) { Drop(key); S.floats[key] = value; }
	public static void SetString(string key, string value) { Drop(key); S.strings[key] = value; }
	public static int GetInt(string key, int defaultValue = 0) { return S.ints.TryGetValue(key, out int v) ? v : defaultValue; }
	public static float GetFloat(string key, float defaultValue = 0) { return S.floats.TryGetValue(key, out float v) ? v : defaultValue; }
	public static string GetString(string key, string defaultValue = "") { return S.strings.TryGetValue(key, out string v) ? v : defaultValue; }
	public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
	public static void DeleteKey(string key) { Drop(key); }
	public static void Save() {
		string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path, JsonSerializer.Serialize(S, new JsonSerializerOptions { WriteIndented = true }));
	}
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
	public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
	public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
	public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
}

// No network here: a request is done at once, with an error and no content.
public sealed class WWW {
	public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(); }
	public bool isDone { get { return true; } }
	public float progress { get { return 1; } }
	public string error { get { return "Couldn't resolve host name (no network in this stand-in)"; } }
	public AssetBundle assetBundle { get { return null; } }
	public void Dispose() { }
}

public sealed class AssetBundle : Object { }

public class TextAsset : Object {
	byte[] data;
	public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
	public byte[] bytes { get { return (byte[])data.Clone(); } }
}
}
