/*
 * Static event hub: listeners register with addEventListener, and levelEvent passes the level
 * name, number and state to every one of them.
 */
using UnityEngine;

public class LevelEvent {

	private static event LevelEventHandler LevelEvents;

	public delegate void LevelEventHandler(string LevelName, int LevelNumber, LevelState State);

	#region public enums

	public enum LevelState {
		START					= 0,
		CHECKPOINT_RESPAWN		= 1,
		CHECKPOINT_PASS			= 2,
		DEATH					= 3,
		SHOOT					= 4,
		COLLECTABLE				= 5,
		COMPLETE				= 6,
		END						= 7
	}

	#endregion

	#region public static function

	public static void levelEvent(string LevelName, int LevelNumber, LevelState State) {
		// The null check skips the call when no listener is registered.
		if (LevelEvents != null){
			LevelEvents(LevelName,LevelNumber,State);
		}
	}

	public static void addEventListener(LevelEventHandler handler) {
		LevelEvents += handler;
	}

	public static void removeEventListener(LevelEventHandler handler) {
		LevelEvents -= handler;
	}

	#endregion
}
