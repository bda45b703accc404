/*
 * Drives the boss's core. Each frame it snaps to the main blob's position. Each physics step it
 * eases toward its parent matter if one is set, and eases its sphere collider toward a target
 * radius. It also slides the eye texture with the main blob's horizontal velocity and, every
 * quarter second, picks an eye sprite cell from the aim object's angle. While another matter's
 * influence collider overlaps it, it either recombines that matter or applies attraction forces.
 * BossEntity.Singleton with its MainBlob, and EyeTexture, must exist before Update and FixedUpdate
 * run.
 */
using System;
using UnityEngine;

public class BossCore : MonoBehaviour
{
	/// <summary>
	/// Local x range of the eye texture; m_eyePos in 0..1 interpolates between these two ends.
	/// </summary>
	private const float m_minEyePos = -0.25f;
	private const float m_maxEyePos = 0.5f;

	private BossMatter m_parentMatter = null;

	public GameObject AimPivot = null;
	public GameObject Influence = null;
	public GameObject Eye = null;
	public UITexture EyeTexture;

	/// <summary>
	/// Radius the sphere collider eases toward in FixedUpdate; GetRadius returns this target, not
	/// the collider's current radius.
	/// </summary>
	private float m_targetRadius = 0;

	public float RepelForce = 110;

	/// <summary>
	/// Next time the eye sprite cell may change; MinValue makes the first FixedUpdate update it at
	/// once.
	/// </summary>
	private DateTime m_timerExpression = DateTime.MinValue;

	/// <summary>
	/// Eye position in 0..1, starting at 1, the right end of the range.
	/// </summary>
	private float m_eyePos = 1;

	public float GetRadius()
	{
		return this.m_targetRadius;
	}

	public void SetRadius(float radius)
	{
		this.m_targetRadius = radius;
	}

	private void Awake()
	{
		// Seeds the target from the authored radius so the collider keeps its size until SetRadius
		// is called; the cast needs a SphereCollider.
		this.m_targetRadius = (this.collider as SphereCollider).radius;
	}

	void Update()
    {
		this.SetDefaultPosition(BossEntity.Singleton.MainBlob.transform.position);
	}

    private void FixedUpdate()
	{
		if (this.m_parentMatter) {
			// With a 0.02 s fixed step the factor is 0.2, so each step closes a fifth of the
			// remaining gap.
			this.transform.position = Vector3.Lerp(this.transform.position, this.m_parentMatter.transform.position, Time.fixedDeltaTime * 10);
		}
		
		if (this.collider && this.collider is SphereCollider) {
			(this.collider as SphereCollider).radius = Mathf.Lerp((this.collider as SphereCollider).radius, this.m_targetRadius, Time.fixedDeltaTime * 10);
		}

		Vector3 pos = this.EyeTexture.gameObject.transform.localPosition;

		// Between -1 and 1 the eye holds its place. Example: m_eyePos 0.5 gives x = -0.25 + 0.75 *
		// 0.5 = 0.125.
		if (BossEntity.Singleton.MainBlob.rigidbody.velocity.x < -1.0f) {
			this.m_eyePos = Mathf.Lerp (this.m_eyePos, 0.0f, Time.fixedDeltaTime);

		} else if (BossEntity.Singleton.MainBlob.rigidbody.velocity.x > 1.0f) {
			this.m_eyePos = Mathf.Lerp (this.m_eyePos, 1.0f, Time.fixedDeltaTime);
		}

		pos.x = Mathf.Lerp (m_minEyePos, m_maxEyePos, this.m_eyePos);
		this.EyeTexture.gameObject.transform.localPosition = pos;

		if (this.m_timerExpression < DateTime.Now) {
			
			this.m_timerExpression = DateTime.Now + TimeSpan.FromSeconds(0.25);

			float angle = BossEntity.Singleton.AimObject.transform.rotation.eulerAngles.z;
			
			Rect uvMap = this.EyeTexture.uvRect;
			
			// Columns step by 0.25 per 45-degree sector and repeat every 180 degrees; the row at y
			// 0.25 covers angles strictly between 90 and 270. Example: 100 degrees gives column
			// 0.5, row 0.25; 280 degrees gives column 0.5, row 0.
			if (angle < 45.0f) {
				uvMap.x = 0;
			} else if (angle < 90.0f) {
				uvMap.x = 0.25f;
			} else if (angle < 135.0f) {
				uvMap.x = 0.50f;
			} else if (angle < 180.0f) {
				uvMap.x = 0.75f;
			} else if (angle < 225.0f) {
				uvMap.x = 0;
			} else if (angle < 270.0f) {
				uvMap.x = 0.25f;
			} else if (angle < 315.0f) {
				uvMap.x = 0.50f;
			} else {
				uvMap.x = 0.75f;
			}
			
			if (90.0f < angle && angle < 270.0f) {
				uvMap.y = 0.25f;
			} else {
				uvMap.y = 0;
			}
			
			this.EyeTexture.uvRect = uvMap;
		}
	}

	public void SetDefaultPosition(Vector3 position)
	{
		this.transform.position = position;
	}

	public void SetParentMatter(BossMatter parentMatter)
	{
		this.m_parentMatter = parentMatter;
	}

	void OnTriggerEnter(Collider other)
	{
		// First contact gets the same handling as a continuing overlap.
		this.OnTriggerStay (other);
	}

	void OnTriggerStay(Collider other) 
    {
        BossMatter main = BossEntity.Singleton.MainBlob;
		// The main blob's own collider, or its influence collider below it.
		if (main.transform == other.transform || main.transform == other.transform.parent) {
			return;
		}
		
		// Only influence colliders of other matter drive recombining and pulling; all other
		// colliders are ignored.
		if (other.gameObject.layer.Equals(LayerMask.NameToLayer("InfluenceCollider"))) {
			float mySize = BossEntity.Singleton.MainBlob.GetSize();

			float distance = Vector3.Distance(this.transform.position, other.transform.position);

			BossMatter matter = other.gameObject.transform.parent.gameObject.GetComponent<BossMatter>();
			if (null == matter) {
				// might be destroying null error
				return;
			}

			// A reverse-polarity matter pushes the main blob upward on every overlap, whatever the
			// distance.
			if (matter.GetMatterState(BossMatter.MatterState.reversePolarity)) {
				BossEntity.Singleton.MainBlob.rigidbody.AddForce(Vector3.up * this.RepelForce, ForceMode.Force);
			}
			
			// Within 8 units the matter is merged back into the boss.
			if (distance < 8) {
				BossEntity.Singleton.Recombine(matter);
			} else {

				// A larger matter pulls the main blob toward it. Example: distance 10 and size 2
				// give a force of 0.4, times the unnormalised 10-unit direction, times 25, for 100
				// units. Reverse polarity adds a second upward push instead.
				if (other.transform.parent.localScale.x > mySize) {
					if (distance > 0) {
						float force = distance * mySize * 0.02f;
						Vector3 direction = other.transform.position - this.transform.position;

						if (matter.GetMatterState(BossMatter.MatterState.reversePolarity)) {
							BossEntity.Singleton.MainBlob.rigidbody.AddForce(Vector3.up * this.RepelForce, ForceMode.Force);
						} else {
							BossEntity.Singleton.MainBlob.rigidbody.AddForce(direction * force * 25, ForceMode.Force);
						}

						GameLogic.Singleton.CapVelocity( BossEntity.Singleton.MainBlob.rigidbody );
					}
				} else if (matter.MoveableUnit != null) {

					// A smaller matter is reparented under its moveable unit, whose rigidbody gets
					// a velocity change. Example: scale 5, distance 10 and size 2 give (5 - 10) *
					// 2 * -0.04 = 0.4, pulling the unit toward the core. A scale above the
					// distance pushes it away, and reverse polarity flips the direction.
					matter.transform.parent = matter.MoveableUnit.transform;

					float force = (other.transform.localScale.x - distance) * mySize * -0.04f;
					Vector3 direction = this.transform.position - other.transform.position;

					Rigidbody rigidbody = matter.MoveableUnit.GetComponent<Rigidbody>();
					if(rigidbody){
						if (matter.GetMatterState(BossMatter.MatterState.reversePolarity)) {
							rigidbody.AddForce(-direction * force, ForceMode.VelocityChange);
						} else {
							rigidbody.AddForce(direction * force, ForceMode.VelocityChange);
						}

						GameLogic.Singleton.CapVelocity( rigidbody );
					}
				}
			}
		}
	}
}
