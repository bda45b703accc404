/// <summary>
/// Broadcasts a volume change for one channel to every handler added through addEventListener; the
/// event is static, so a handler stays subscribed until removeEventListener takes it off.
/// </summary>
public class AudioEvent {

	private static event AudioEventHandler AudioEvents;

	public delegate void AudioEventHandler(float Volume, EventType Type);

	#region public enums

	public enum EventType {
		MASTER			= 0,
		MUSIC			= 1,
		SFX				= 2
	}

	#endregion

	#region public static function

	/// <summary>
	/// Volume runs from 0 to 1.
	/// </summary>
	public static void audioEvent(float Volume, EventType Type) {
		// With no handler the delegate is null, so this check makes raising a no-op.
		if (AudioEvents != null){
			AudioEvents(Volume,Type);
		}
	}

	public static void addEventListener(AudioEventHandler handler) {
		AudioEvents += handler;
	}

	public static void removeEventListener(AudioEventHandler handler) {
		AudioEvents -= handler;
	}

	#endregion
}
