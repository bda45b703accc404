using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a first run: a fresh PlayerPrefs file, and the static state that the game
/// and the stand-ins keep across scenes put back to how a new process finds it.
/// </summary>
public abstract class Fixture : IDisposable {
	readonly string m_prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	protected Fixture() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", m_prefs);
		Environment.SetEnvironmentVariable("EXPANSION_FILE_PATH", null);
		MenuSystemHandler.CheckedReceipts = false;
		MenuSystemHandler.PurchaseState = MenuSystemHandler.PurchaseStates.NONE;
		MenuSystemHandler.OverrideJoystick = false;
		AwardTriggerCustom.ChoosenPath = AwardTriggerCustom.Award22States.UP;
		NGUIJoystick.MovePos = Vector3.zero;
		NoobSDK.DownloadStarted = false;
		OuyaSDK.ClearTestReceipts();
		OuyaInputManager.initKeyStates();
	}

	public void Dispose() {
		File.Delete(m_prefs);
	}

	/// <summary>Loads the scene (the splash when null) on the device (a desktop when null).</summary>
	protected static void Start(string scene = null, string device = null) {
		Session.Begin(scene, device);
	}

	/// <summary>Runs input lines (each argument may hold several, split by ';'); returns their output.</summary>
	protected static string Run(params string[] lines) {
		StringBuilder o = new StringBuilder();
		foreach (string l in string.Join(";", lines).Split(';')) {
			o.Append(Session.Run(l));
		}
		return o.ToString();
	}

	/// <summary>The active object of that name, or null.</summary>
	protected static GameObject Find(string name) {
		return Session.Find(name);
	}
}
