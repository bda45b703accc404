// Stands in for the OUYA plug-in's OuyaGameObject: the component on the plug-in's prefab (kept
// across scenes), which readies the store when it starts, and the list of attached controllers.
using System.Collections.Generic;
using UnityEngine;

public class OuyaGameObject : MonoBehaviour
{
	public class Device
	{
		public int id;
		public string name;
		public OuyaSDK.OuyaPlayer player;
		public int playerNum;
	}

	static readonly List<Device> sDevices = new List<Device>();
	static OuyaGameObject sStarted;

	internal static bool Started { get { return sStarted != null; } }

	// The attached controllers (the host's joystick names), player 1 first; always the same list,
	// brought up to date on each read and each frame while an OuyaGameObject lives.
	public static List<Device> devices { get { Refresh(); return sDevices; } }

	static void Refresh()
	{
		string[] names = Input.GetJoystickNames();
		sDevices.Clear();
		for (int i = 0; i < names.Length; i++)
		{
			Device d = new Device();
			d.id = i;
			d.name = names[i];
			d.player = (OuyaSDK.OuyaPlayer)(i + 1);
			d.playerNum = i + 1;
			sDevices.Add(d);
		}
	}

	void Awake() { DontDestroyOnLoad(gameObject); }

	void Start() { sStarted = this; }

	void Update() { Refresh(); }
}
