/// <summary>
/// Broadcasts a scene's START or COMPLETE load state to every handler added through
/// addEventListener; the event is static, so a handler stays subscribed until removeEventListener
/// takes it off.
/// </summary>
public class LoadEvent {

	private static event LoadEventHandler LoadEvents;

	public delegate void LoadEventHandler(int Level, LoadStates State);

	#region public enums

	public enum LoadStates {
		START			= 0,
		COMPLETE		= 1
	}

	#endregion

	#region public static function

	/// <summary>
	/// Level is the scene index to load.
	/// </summary>
	public static void loadEvent(int Level, LoadStates State) {
		// With no handler the delegate is null, so raising then does nothing.
		if (LoadEvents != null){
			LoadEvents(Level,State);
		}
	}

	public static void addEventListener(LoadEventHandler handler) {
		LoadEvents += handler;
	}

	public static void removeEventListener(LoadEventHandler handler) {
		LoadEvents -= handler;
	}

	#endregion
}
