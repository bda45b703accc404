using UnityEngine;

/// <summary>
/// Touch aim stick of the HUD. NGUI sends OnPress and OnDrag to the stick's collider: a drag moves
/// Nub by the touch, at most Radius from the centre, and aims the player that way; letting go
/// centres Nub and fires through GameLogicReciever.OnAimTouchUp, which picks the shot by the toggle.
/// </summary>
public class UIJoystick : MonoBehaviour {

	public Transform Nub;
	public float Radius = 40f;

	/// <summary>
	/// Set by GameHUD when the HUD starts.
	/// </summary>
	[HideInInspector]
	public GameLogic GameLogicReciever;

	Vector2 m_position = Vector2.zero;

	void OnDrag(Vector2 delta) {
		m_position += delta;
		if (m_position.magnitude > Radius) {
			m_position = m_position.normalized * Radius;
		}
		Nub.localPosition = new Vector3(m_position.x, m_position.y, 0f);
		// Screen y is negated, as NGUIJoystick does, to match the controller's stick.
		GameLogicReciever.playerEntity.AimWithController(m_position.x / Radius, -m_position.y / Radius, 0);
	}

	void OnPress(bool pressed) {
		if (!pressed) {
			m_position = Vector2.zero;
			Nub.localPosition = Vector3.zero;
			GameLogicReciever.OnAimTouchUp();
		}
	}
}
