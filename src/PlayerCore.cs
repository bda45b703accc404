/*
 * Runs the player's core. Its sphere collider radius eases toward a target radius, and the eye
 * texture slides and changes frame to follow the main blob's velocity and aim angle. In
 * FixedUpdate the core follows its parent matter. Start schedules LerpRadius every 0.2 s and
 * LerpEye every 0.02 s and runs each once. Trigger callbacks handle other matter's influence
 * colliders: near ones recombine, larger ones pull the main blob toward them, smaller ones are
 * rolled toward the core, and reverse polarity pushes up or away instead.
 */
using System;
using UnityEngine;

public class PlayerCore : MonoBehaviour
{
	const float m_minEyePos = -0.25f;
	const float m_maxEyePos = 0.5f;
	public GameObject AimPivot = null;
	public GameObject Influence = null;
	public GameObject MainCamera = null;
	public GameObject ProgressBar = null;
	public UITexture EyeTexture;
	public UILabel NGUILabel;

	PlayerMatter m_parentMatter;

	float m_eyePos = 1;

	public float m_targetRadius = 0.0f;
    public float RepelForce = 110;

    private DateTime m_timerExpression = DateTime.MinValue;
	#region Setters and Getters
	public float GetRadius()
	{
		return m_targetRadius;
	}

	public void SetRadius(float radius)
	{
		m_targetRadius = radius;
	}
#endregion

	#region Unity functions
	void Awake()
	{
		// The target starts at the current radius, so nothing changes until SetRadius is called.
		m_targetRadius = (collider as SphereCollider).radius;
	}

	void Start()
	{
		InvokeRepeating("LerpRadius",0.2f,0.2f);
		
		InvokeRepeating("LerpEye",0.02f,0.02f);
		
		LerpRadius();
		LerpEye ();
	}

    void LerpRadius()
    {
        if (collider && (collider as SphereCollider) != null)
            (collider as SphereCollider).radius = Mathf.Lerp((collider as SphereCollider).radius, m_targetRadius, Time.fixedDeltaTime * 10.0f);
    }

	void LerpEye()
	{
		Vector3 eyeLoc = EyeTexture.gameObject.transform.localPosition;
		// Beyond 1 unit per second of x velocity, m_eyePos eases toward 0 when moving left or 1
		// when moving right. Between those speeds it holds its value.
		if(GameLogic.Singleton.playerEntity.MainBlob.rigidbody.velocity.x < -1)
		{
			m_eyePos = Mathf.Lerp(m_eyePos, 0, Time.fixedDeltaTime);
		}
		else if(GameLogic.Singleton.playerEntity.MainBlob.rigidbody.velocity.x > 1)
		{
			m_eyePos = Mathf.Lerp(m_eyePos, 1, Time.fixedDeltaTime);
		}
		
		// m_eyePos 0 places the eye at x -0.25, and 1 places it at 0.5. It starts at 1.
		eyeLoc.x = Mathf.Lerp(m_minEyePos, m_maxEyePos, m_eyePos);
		EyeTexture.gameObject.transform.localPosition = eyeLoc;

        // The frame change is throttled to once per 0.25 s of wall-clock time, separate from the
        // 0.02 s invoke rate.
        if (m_timerExpression < DateTime.Now)
        {
            m_timerExpression = DateTime.Now + TimeSpan.FromSeconds(0.25);

            float angle = GameLogic.Singleton.playerEntity.AimObject.transform.rotation.eulerAngles.z;
            Rect newRect = EyeTexture.uvRect;
            // The column is chosen in 45-degree bands that repeat every 180 degrees, so 100 and
            // 280 degrees both give 0.5.
            if (angle < 45)
            {
                newRect.x = 0;
            }
            else if (angle < 90)
            {
                newRect.x = 0.25f;
            }
            else if (angle < 135)
            {
                newRect.x = 0.5f;
            }
            else if (angle < 180)
            {
                newRect.x = 0.75f;
            }
            else if (angle < 225)
            {
                newRect.x = 0;
            }
            else if (angle < 270)
            {
                newRect.x = 0.25f;
            }
            else if (angle < 315)
            {
                newRect.x = 0.5f;
            }
            else
            {
                newRect.x = 0.75f;
            }
            // Angles strictly between 90 and 270 use row 0.75, and all others use 0.5; so 100
            // degrees gives (0.5, 0.75).
            if (90 < angle && angle < 270)
            {
                newRect.y = 0.75f;
            }
            else
            {
                newRect.y = 0.5f;
            }
            EyeTexture.uvRect = newRect;
        }

	}

	void FixedUpdate()
	{
		if(m_parentMatter)
		{
			// The core closes 10 * fixedDeltaTime of the gap to its parent matter each physics
			// step.
			transform.position = Vector3.Lerp (transform.position, m_parentMatter.transform.position, Time.fixedDeltaTime * 10.0f);
		}
	}

	public void SetDefaultPosition(Vector3 position)
	{
		transform.position = position;
	}
	
	public void SetParentMatter(PlayerMatter parentMatter)
	{
		m_parentMatter = parentMatter;
	}
#endregion

	void OnTriggerExit(Collider other)
	{
		PlayerMatter pMatter = GameLogic.Singleton.playerEntity.MainBlob;
		// When the main blob's influence collider leaves, the PlayerMatter on that collider's
		// parent is detached from its parent.
		if(pMatter.transform == other.transform || pMatter.transform == other.transform.parent)
		{
			if(other.gameObject.layer.Equals(LayerMask.NameToLayer("InfluenceCollider")))
			{
				PlayerMatter player = other.gameObject.transform.parent.gameObject.GetComponent<PlayerMatter>();
				player.transform.parent = null;

			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Boss-tagged colliders are ignored, and every other entry is handled the same way as a
		// stay.
		if(other && other.tag.Equals("Boss"))
		return;

		OnTriggerStay(other);
	}

	void OnTriggerStay(Collider other) 
	{
        if (other && other.tag.Equals("Boss"))
			return;
			
        PlayerMatter pMatter = null;
        // With no main blob available, pMatter stays null and the self-check below is skipped.
        if(null != GameLogic.Singleton && null != GameLogic.Singleton.playerEntity &&  null != GameLogic.Singleton.playerEntity.MainBlob)
        {
            pMatter = GameLogic.Singleton.playerEntity.MainBlob;
        }
		// The main blob's own collider, or its influence collider below it.
		if(pMatter && (pMatter.transform == other.transform || pMatter.transform == other.transform.parent))
		return;

		if(other.gameObject.layer.Equals(LayerMask.NameToLayer("InfluenceCollider")))
		{
			PlayerEntity player = GameLogic.Singleton.playerEntity;
			float playerSize = player.MainBlob.GetSize();
			
			float distance = Vector3.Distance(transform.position, other.transform.position);
			
			PlayerMatter otherObject = other.gameObject.transform.parent.gameObject.GetComponent<PlayerMatter>();
			//find blob recombine
			if(null != otherObject)
			{
				// This upward push comes before the size checks, so in the pull branch a
				// reverse-polarity object pushes a second time.
				if(otherObject.GetMatterState(PlayerMatter.MatterState.reversePolarity))
				{
					GameLogic.Singleton.playerEntity.MainBlob.rigidbody.AddForce(Vector3.up * RepelForce);
				}
			}
			// Influence colliders within 10 units recombine into the player, and nothing else
			// runs.
			if(distance < 10)
			{
				GameLogic.Singleton.playerEntity.Recombine(otherObject);
				return;
			}
			else if(other.transform.parent.localScale.x > playerSize)
			{
				//other object is bigger than main, roll it
				if(distance > 0)
				{
					// The pull grows with distance and player size: distance 20 and size 2 give
					// 0.8. The direction vector is not normalised, so the applied force is 0.8 *
					// 25 * 20 = 400.
					float pullForce = distance * playerSize * 0.02f;
					Vector3 forceDirection = other.transform.position - transform.position;
					if(null != otherObject)
					{
						if(otherObject.GetMatterState(PlayerMatter.MatterState.reversePolarity))
						{
                            GameLogic.Singleton.playerEntity.MainBlob.rigidbody.AddForce(Vector3.up * RepelForce);
						}
						else
						{
							GameLogic.Singleton.playerEntity.MainBlob.rigidbody.AddForce(forceDirection * pullForce * 25);
						}
					}
					else
					{
						GameLogic.Singleton.playerEntity.MainBlob.rigidbody.AddForce(forceDirection * pullForce * 25);
					}
					// Velocity is capped after every pull.
					GameLogic.Singleton.CapVelocity(GameLogic.Singleton.playerEntity.MainBlob.rigidbody);
				}
			}
			else
			{
				//main object is bigger than other object, absorb it
				if(null != otherObject && otherObject.MoveableUnit != null)
				{
					// The smaller matter is reparented under its moveable unit.
					otherObject.transform.parent = otherObject.MoveableUnit.transform;
					// With scale 4, distance 12 and size 2, this gives (-8)(2)(-0.04) = 0.64. It
					// is positive whenever distance exceeds scale, and it moves the unit toward
					// the core unless polarity is reversed.
					float rollingForce = (other.transform.localScale.x - distance) * playerSize * -0.04f;
					
					Vector3 diff = transform.position - other.transform.position;
					Rigidbody mass = otherObject.MoveableUnit.GetComponent<Rigidbody>();
					if(null != mass)
					{
						if(otherObject.GetMatterState(PlayerMatter.MatterState.reversePolarity))
						{
							// VelocityChange ignores the rigidbody's mass.
							mass.AddForce(-diff * rollingForce, ForceMode.VelocityChange);
						}
						else
						{
							mass.AddForce(diff * rollingForce, ForceMode.VelocityChange);
						}
						GameLogic.Singleton.CapVelocity(mass);
					}
				}
			}
		}
	}
}
