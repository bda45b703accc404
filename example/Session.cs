using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The engine's part of a run: scenes registered once, a fresh world per Begin, and one line of
/// input at a time. Run returns what the line printed; Debug.Log goes to standard output.
/// </summary>
public static class Session {
	static bool s_registered;
	static GameObject s_hover;
	static string s_url;
	static bool s_quit;
	static bool s_stepped;
	// Trigger contacts entered and not yet left: each frame goes on with OnTriggerStay for them,
	// as the physics engine would, until an exit line or either object is hidden or gone.
	static readonly List<GameObject[]> s_inside = new List<GameObject[]>();

	/// <summary>Resets the engine, sets the device ("ouya", "android", null for a desktop), loads
	/// the scene (a name or an index; scene 0 when null) and runs one frame.</summary>
	public static void Begin(string scene = null, string device = null) {
		if (!s_registered) {
			Scenes.Register();
			s_registered = true;
		}
		Host.Reset();
		Host.PhysicsStep = Stay;
		// A new machine: no controller state carried over from an earlier run.
		OuyaInputManager.initKeyStates();
		Host.Device = device;
		s_hover = null;
		s_url = null;
		s_quit = false;
		s_inside.Clear();
		int index;
		if (scene == null) {
			Application.LoadLevel(0);
		} else if (int.TryParse(scene, out index)) {
			Application.LoadLevel(index);
		} else {
			Application.LoadLevel(scene);
		}
		Host.Frame();
	}

	/// <summary>Runs one line (see the README): input lines are followed by one frame (key and pad
	/// lines by frames until a physics step has run), "wait S" runs frames for S seconds, "show"
	/// prints the screen. Returns what the line printed.</summary>
	public static string Run(string line) {
		StringBuilder o = new StringBuilder();
		string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) {
			return "";
		}
		string a = w.Length > 1 ? w[1] : "";
		bool frame = true;
		bool press = false;
		GameObject g = null;
		try {
			switch (w[0]) {
			case "joystick":
				Host.Joystick(line.Trim().Substring(8).Trim());
				break;
			case "key":
				Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), a, true));
				press = true;
				break;
			case "axis":
				string axis = string.Join(" ", w, 1, w.Length - 2);
				float v = F(w[w.Length - 1]);
				if (axis == "LX" || axis == "LY" || axis == "RX" || axis == "RY") {
					OuyaInputManager.HostAxis(axis, v);
				} else {
					Host.Axis(axis, v);
				}
				break;
			case "mouse":
				Host.Mouse(F(a), F(w[2]));
				break;
			case "pad":
				string b = a.ToUpper();
				OuyaInputManager.HostPress((OuyaSDK.KeyEnum)Enum.Parse(typeof(OuyaSDK.KeyEnum), b.StartsWith("BUTTON_") ? b : "BUTTON_" + b));
				press = true;
				break;
			case "hover":
				if (g = Need(a, o)) {
					Hover(g);
				}
				break;
			case "click":
				// A pointer is over what it clicks; NGUI then sends the press, the release and the click.
				if (g = Need(a, o)) {
					if (s_hover != g) {
						Hover(g);
					}
					Send(g, "OnPress", true);
					Send(g, "OnPress", false);
					Send(g, "OnClick", null);
				}
				break;
			case "press":
			case "release":
				if (g = Need(a, o)) {
					Send(g, "OnPress", w[0] == "press");
				}
				break;
			case "drag":
				if (g = Need(a, o)) {
					Send(g, "OnDrag", new Vector2(F(w[2]), F(w[3])));
				}
				break;
			case "enter":
			case "exit":
			case "hit":
				GameObject m = Need(w.Length > 2 ? w[2] : "MainBlob", o);
				if ((g = Need(a, o)) && m) {
					Host.Contact(w[0] == "enter" ? "OnTriggerEnter" : w[0] == "exit" ? "OnTriggerExit" : "OnCollisionEnter", g, m);
					s_inside.RemoveAll(p => p[0] == g && p[1] == m);
					if (w[0] == "enter") {
						s_inside.Add(new[] { g, m });
					}
				}
				break;
			case "wait":
				// Frames at about 60 a second of real time.
				Stopwatch sw = Stopwatch.StartNew();
				float seconds = F(a);
				int n = 0;
				do {
					Host.Frame();
					double pause = Math.Min(++n / 60.0, seconds) - sw.Elapsed.TotalSeconds;
					if (pause > 0) {
						Thread.Sleep(TimeSpan.FromSeconds(pause));
					}
				} while (sw.Elapsed.TotalSeconds < seconds);
				frame = false;
				break;
			case "show":
				Show(o);
				frame = false;
				break;
			default:
				o.AppendLine("unknown line: " + line.Trim());
				frame = false;
				break;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
			o.AppendLine("bad line: " + line.Trim());
			frame = false;
		}
		if (frame) {
			s_stepped = false;
			Host.Frame();
			// A key or button stays held until a physics step has run: frames go on, about 60 a
			// second, until one has, unless time stands still.
			while (press && !s_stepped && Time.timeScale > 0) {
				Thread.Sleep(TimeSpan.FromSeconds(1 / 60.0));
				Host.Frame();
			}
		}
		if (Host.LastOpenedURL != s_url) {
			s_url = Host.LastOpenedURL;
			o.AppendLine("opened URL " + s_url);
		}
		if (Host.QuitRequested && !s_quit) {
			s_quit = true;
			o.AppendLine("quit requested");
		}
		return o.ToString();
	}

	// Each physics step: what is still inside its trigger stays there, and a held press has been seen.
	static void Stay() {
		s_stepped = true;
		s_inside.RemoveAll(p => !p[0].activeInHierarchy || !p[1].activeInHierarchy);
		foreach (GameObject[] p in s_inside.ToArray()) {
			Host.Contact("OnTriggerStay", p[0], p[1]);
		}
	}

	static float F(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Send(GameObject g, string message, object value) {
		if (value == null) {
			g.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		} else {
			g.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	static void Hover(GameObject g) {
		if (s_hover && s_hover != g) {
			Send(s_hover, "OnHover", false);
		}
		s_hover = g;
		Send(g, "OnHover", true);
	}

	static GameObject Need(string name, StringBuilder o) {
		GameObject g = Find(name);
		if (!g) {
			o.AppendLine("no active object named " + name);
		}
		return g;
	}

	/// <summary>Every active object in the scenes: the builders' roots and their children, then
	/// the player's pieces under no parent, in the order they were made.</summary>
	static List<GameObject> Active() {
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject g in Scenes.Roots()) {
			Walk(g.transform, all);
		}
		if (GameLogic.Singleton) {
			PlayerEntity p = GameLogic.Singleton.playerEntity;
			if (p.MainBlob && !p.MainBlob.transform.parent) {
				Walk(p.MainBlob.transform, all);
			}
			foreach (PlayerMatter m in p.PieceList) {
				if (m && !m.transform.parent) {
					Walk(m.transform, all);
				}
			}
		}
		return all;
	}

	static void Walk(Transform t, List<GameObject> all) {
		if (t.gameObject.activeInHierarchy) {
			all.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) {
				Walk(t.GetChild(i), all);
			}
		}
	}

	static List<T> All<T>() where T : Component {
		List<T> r = new List<T>();
		foreach (GameObject g in Active()) {
			T c = g.GetComponent<T>();
			if (c) {
				r.Add(c);
			}
		}
		return r;
	}

	/// <summary>The active object of that name: a UI object (under a UIRoot) before any other, and
	/// the most recently made of equals ("SubMatter" is thus the newest piece).</summary>
	public static GameObject Find(string name) {
		GameObject best = null;
		bool bestUI = false;
		foreach (GameObject g in Active()) {
			if (g.name != name) {
				continue;
			}
			bool ui = g.transform.root.GetComponent<UIRoot>() != null;
			if (ui || !bestUI) {
				best = g;
				bestUI = ui;
			}
		}
		return best;
	}

	/// <summary>The scene, the active panels, labels with text, highlighted buttons and blobs.</summary>
	public static string Show() {
		StringBuilder o = new StringBuilder();
		Show(o);
		return o.ToString();
	}

	static void Show(StringBuilder o) {
		o.AppendLine("scene " + Application.loadedLevelName);
		foreach (UIPanel p in All<UIPanel>()) {
			o.AppendLine("panel " + p.name);
		}
		foreach (UILabel l in All<UILabel>()) {
			if (!string.IsNullOrEmpty(l.text)) {
				o.AppendLine("label " + l.name + ": " + l.text);
			}
		}
		foreach (UIImageButton b in All<UIImageButton>()) {
			if (b.target && b.target.spriteName == b.hoverSprite) {
				o.AppendLine("highlighted " + b.name);
			}
		}
		foreach (PlayerMatter m in All<PlayerMatter>()) {
			if (m.name == "MainBlob" || m.name == "SubMatter") {
				Vector3 p = m.transform.position;
				o.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.0}, {2:0.0}, {3:0.0}) size {4:0.##}", m.name, p.x, p.y, p.z, m.GetSize()));
			}
		}
	}
}
