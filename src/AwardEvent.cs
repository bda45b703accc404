using UnityEngine;

public class AwardEvent {

	/// <summary>
	/// Marks the award earned under the key AwardsPanel reads (Awards_0_Key for A00) and saves at
	/// once. Granting it again only writes the same value.
	/// </summary>
	public static void awardEvent(AwardTriggerCustom.AwardID Award) {
		PlayerPrefs.SetInt(string.Format("Awards_{0}_Key", (int)Award), 1);
		PlayerPrefs.Save();
	}
}
