// Stands in for the OUYA plug-in's OuyaInputManager: button events to every listener, and the
// controller's buttons and axes as the host sets them (player 1). Also runs the plug-in's deferred
// answers on later frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OuyaInputManager
{
	public static class OuyaButtonEvent
	{
		public delegate void ButtonEventHandler(OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState);
		static ButtonEventHandler sHandlers;

		public static void addButtonEventListener(ButtonEventHandler handler) { sHandlers += handler; }
		public static void removeButtonEventListener(ButtonEventHandler handler) { sHandlers -= handler; }

		public static void buttonPressEvent(OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState)
		{
			ButtonEventHandler h = sHandlers;
			if (h != null) h(player, button, buttonState);
		}
	}

	static readonly HashSet<string> sHeld = new HashSet<string>();
	static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();

	static string Name(string button) { return button.ToUpper().Replace("BUTTON_", ""); }

	// Held buttons by name, e.g. "LB" or "BUTTON_LB".
	public static bool GetButton(string button, OuyaSDK.OuyaPlayer player)
	{
		return player == OuyaSDK.OuyaPlayer.player1 && sHeld.Contains(Name(button));
	}

	// "LX", "LY", "RX", "RY"; 0 when not set.
	public static float GetAxis(string axis, OuyaSDK.OuyaPlayer player)
	{
		float v;
		return player == OuyaSDK.OuyaPlayer.player1 && sAxes.TryGetValue(axis, out v) ? v : 0f;
	}

	public static void initKeyStates()
	{
		sHeld.Clear();
		sAxes.Clear();
	}

	// Host hook (between frames): player 1's button goes down now (KeyDown to listeners, held
	// through the coming frame), then up in the frame after it (KeyUp, released), or later, once a
	// physics step has run with it held. The system button instead reaches the menu-button
	// listeners when it comes up.
	public static void HostPress(OuyaSDK.KeyEnum key)
	{
		if (key == OuyaSDK.KeyEnum.BUTTON_SYSTEM)
		{
			Later(OuyaSDK.HostMenuButtonUp);
			return;
		}
		string name = Name(key.ToString());
		sHeld.Add(name);
		OuyaButtonEvent.buttonPressEvent(OuyaSDK.OuyaPlayer.player1, key, OuyaSDK.InputAction.KeyDown);
		int steps = sSteps;
		Action release = null;
		release = () => {
			if (sSteps == steps)
			{
				Later(release);
				return;
			}
			sHeld.Remove(name);
			OuyaButtonEvent.buttonPressEvent(OuyaSDK.OuyaPlayer.player1, key, OuyaSDK.InputAction.KeyUp);
		};
		Later(release);
	}

	// Host hook: player 1's stick axis ("LX", "LY", "RX", "RY") holds value from now on.
	public static void HostAxis(string axis, float value) { sAxes[axis] = value; }

	// Runs action in the Update of the next frame (called between frames: of the frame after the
	// coming one). The engine counts Time.frameCount up at the end of each frame.
	static readonly List<KeyValuePair<int, Action>> sLater = new List<KeyValuePair<int, Action>>();
	static Pump sPump;
	static int sSteps; // physics steps run so far

	internal static void Later(Action action)
	{
		if (sPump == null)
		{
			sLater.Clear(); // a new world: answers owed to a gone one are dropped
			GameObject go = new GameObject("OuyaPlugin");
			UnityEngine.Object.DontDestroyOnLoad(go);
			sPump = go.AddComponent<Pump>();
		}
		sLater.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	class Pump : MonoBehaviour
	{
		void FixedUpdate() { sSteps++; }

		void Update()
		{
			List<KeyValuePair<int, Action>> due = sLater.FindAll(p => p.Key < Time.frameCount);
			sLater.RemoveAll(p => p.Key < Time.frameCount);
			foreach (KeyValuePair<int, Action> p in due) p.Value();
		}
	}
}
