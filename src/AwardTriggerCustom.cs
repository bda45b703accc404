using UnityEngine;

/// <summary>
/// Level trigger for the awards GameLogic checks when the level is won: entered by MainBlob it
/// sets GameLogic.Award18 (A18), GameLogic.Award23 (A23, which then keeps A23 from being granted)
/// or ChoosenPath to Path (A24). Other ids do nothing.
/// </summary>
public class AwardTriggerCustom : MonoBehaviour {

	public enum AwardID {
		A00 = 0, A01, A02, A03, A04, A05, A06, A07, A08, A09,
		A10, A11, A12, A13, A14, A15, A16, A17, A18, A19,
		A20, A21, A22, A23, A24, A25
	}

	public enum Award22States { UP, DOWN, MIDDLE }

	/// <summary>
	/// Static, so it keeps the last path taken until another trigger sets it; UP by default.
	/// </summary>
	public static Award22States ChoosenPath = Award22States.UP;

	public AwardID Award;
	public Award22States Path;

	void OnTriggerEnter(Collider other) {
		if (other.name == "MainBlob") {
			switch (Award) {
			case AwardID.A18:
				GameLogic.Singleton.Award18 = true;
				break;
			case AwardID.A23:
				GameLogic.Singleton.Award23 = true;
				break;
			case AwardID.A24:
				ChoosenPath = Path;
				break;
			}
		}
	}
}
