/// <summary>
/// Passes menu state changes to listeners: menuEvent calls every handler added with
/// addEventListener, in the order added, with the new MenuStates value, and does nothing while none
/// is registered.
/// </summary>
public class MenuSystemEvent {

	/// <summary>
	/// Static, so handlers stay referenced until removed, even after their objects are destroyed.
	/// </summary>
	private static event MenuEventHandler MenuEvents;

	public delegate void MenuEventHandler(MenuStates State);

	#region public enums

	public enum MenuStates {
		NONE			= 0,
		MAIN			= 1,
		LEVELSELECT		= 2,
		AWARDS			= 3,
		OPTIONS			= 4,
		STORE			= 5,
		COMPLETE		= 6,
		JOYSTICK		= 7,
		PAUSE			= 8,
		ENDGAME			= 9
	}

	#endregion

	#region public static function

	public static void menuEvent(MenuStates State) {
		if (MenuEvents != null){
			MenuEvents(State);
		}
	}

	public static void addEventListener(MenuEventHandler handler) {
		// Adding the same handler twice makes it run twice per event, and it then takes two
		// removeEventListener calls to stop it.
		MenuEvents += handler;
	}

	public static void removeEventListener(MenuEventHandler handler) {
		MenuEvents -= handler;
	}

	#endregion
}
