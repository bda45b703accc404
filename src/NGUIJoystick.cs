/*
 * Turns drags and presses on an NGUI nub into game input. Start squares MaxDistance for radius
 * checks and hooks both handlers to the nub's UIEventListener, and OnDestroy unhooks them. In
 * horizontal-only mode each event runs at once, keeping the nub on the x axis and writing a scaled
 * value into the static MovePos. In other modes each event is wrapped as an action in a queue
 * capped at four, and Update runs one action per frame to aim the player or, on release, send a
 * trigger button.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIJoystick : MonoBehaviour 
{
	public enum NGUIJoyStick{
		joystick1,
		joystick2,
		joystick3,
		joystick4
	};
	
	public NGUIJoyStick JoystickNumber;
	public UIDragObject nub;	
	public float MaxDistance = 0.5f;
	public float Sensativity = 1f;
	public float MinBallForce = 0.2f;
	public float MaxBallForce = 1f;
	public bool HorizontalOnly = false;

	/// <summary>
	/// MovePos is static, so every joystick shares it, and GetMove returns it.
	/// </summary>
	[HideInInspector]
	public static Vector3 MovePos = Vector3.zero;
	Vector3 m_oldPosition = Vector3.zero;
	
	float m_sqrDistance;
	
	public Vector3 GetMove()
	{
		return MovePos;
	}
	
	void Start () 
	{
		if(HorizontalOnly)
		{
			// Only the horizontal-only instance registers as Singleton.
			m_instance = this;
		}
		m_sqrDistance = MaxDistance * MaxDistance;
		UIEventListener.Get(nub.gameObject).onDrag += OnDragObject;
		UIEventListener.Get(nub.gameObject).onPress += OnPressStuff;
	}

	void OnDestroy()
	{
		UIEventListener.Get(nub.gameObject).onDrag -= OnDragObject;
		UIEventListener.Get(nub.gameObject).onPress -= OnPressStuff;
	}

	List<System.Action> m_actions = new List<System.Action>();
	void SlowActions(System.Action action)
	{
		m_actions.Add(action);
		// Only the newest four actions are kept, and older ones are dropped.
		if(m_actions.Count > 4)
		{
			m_actions.RemoveAt(0);
		}
	}
	
	void OnPressStuff(GameObject go, bool state)
	{
		System.Action input = delegate{
			if(!state)
			{
				if(!HorizontalOnly)
				{
					// joystick1 sends the right trigger, and every other number sends the left
					// trigger.
					if(JoystickNumber == NGUIJoyStick.joystick1)
					{
						GameLogic.Singleton.HandleButtonEvents(OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_RT, OuyaSDK.InputAction.KeyDown);
					}
					else
					{
						GameLogic.Singleton.HandleButtonEvents(OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_LT, OuyaSDK.InputAction.KeyDown);
					}
					nub.transform.localPosition = Vector3.zero;
				}
				else
				{
					nub.transform.localPosition = Vector3.zero;
					MovePos = Vector3.zero;
				}
			}
			
            
		};
		
		if(HorizontalOnly)
		{
			input();
		}
		else
		{
			SlowActions(input);
		}
	}
	
	void OnDragObject(GameObject go, Vector2 delta)
	{
		
		System.Action input = delegate {
			
			if(HorizontalOnly)
			{
				
				Vector2 currentPos = nub.transform.localPosition;
				currentPos.y = 0;
				// Outside the strict x bounds, the nub snaps back to its last in-range position.
				if(currentPos.x < MaxDistance && currentPos.x > -MaxDistance)
				{
					m_oldPosition = currentPos;
					nub.transform.localPosition = currentPos;
					
					float lerp = Mathf.InverseLerp(-MaxDistance, MaxDistance, currentPos.x);
					// Maps x from [-MaxDistance, MaxDistance] to [-1, 1]; with MaxDistance 0.5, x
					// = 0.25 gives 0.75, then 0.5.
					lerp = (lerp * 2.0f) - 1.0f;
					if(lerp > 0)
					{
						// InverseLerp clamps, so values under MinBallForce give 0; 0.5 with the
						// defaults gives 0.375 times Sensativity. A lerp of exactly 0 leaves
						// MovePos.x unchanged.
						MovePos.x = Mathf.InverseLerp(MinBallForce, MaxBallForce, lerp) * Sensativity;
					}
					else if(lerp < 0)
					{
						// Mirrors the positive case: a lerp of -0.5 gives -0.375 times
						// Sensativity.
						MovePos.x = -Mathf.InverseLerp(-MinBallForce, -MaxBallForce, lerp) * Sensativity;
					}
				}
				else
				{
					nub.transform.localPosition = m_oldPosition;
				}
			}
			else
			{
				Vector2 currentPos = nub.transform.localPosition;
				// Comparing squared lengths avoids a square root.
				if(currentPos.x*currentPos.x + currentPos.y*currentPos.y < m_sqrDistance)
				{
					m_oldPosition = nub.transform.localPosition;
					// y is negated before being passed to the aim call.
					GameLogic.Singleton.playerEntity.AimWithController(currentPos.x, -currentPos.y, 0);
				}
				else
				{
					nub.transform.localPosition = m_oldPosition;
				}
			}
			
		};
		
		if(HorizontalOnly)
		{
			input();
		}
		else
		{
			SlowActions(input);
		}
	}
	
	void Update () 
	{
		if(m_actions.Count > 0)
		{
			// Queued actions run first-in first-out, one per frame.
			System.Action current = m_actions[0];
			m_actions.RemoveAt(0);
			current();
		}
	}
	
	
	
	
	
	
	static NGUIJoystick m_instance;
	
	public static NGUIJoystick Singleton
	{
		get
		{
			return m_instance;
		}
	}
}
