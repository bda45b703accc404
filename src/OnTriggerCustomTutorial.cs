/*
 * Runs a tutorial step while the player's blob, or a child of it, is inside the trigger. Entering
 * shows the aim control and every shoot point and starts the checks. Update then waits until every
 * shoot point is inactive, and swaps the aim control for the move control and marker. Leaving
 * hides the aim control and the shoot points and stops the checks. Both Start and Update hide the
 * non-touch hint whenever the touch UI is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnTriggerCustomTutorial : MonoBehaviour 
{
	public GameObject RetractButton;
	public GameObject NonTouchTrigger;
	public List<GameObject> ShootPoints;
	public GameObject AimControl;
	public GameObject MoveControl;
	public GameObject MoveMarker;

	bool isTimeToMove = false;
	bool allHidden = false;
	bool startChecks = false;

	void Start()
	{
		if(NonTouchTrigger.activeInHierarchy)
		{
			if(GameLogic.Singleton.EnableTouchUI)
			{
				NonTouchTrigger.SetActive(false);
			}
		}

		UIEventListener.Get(RetractButton).onClick += CheckRetractButton;
	}

	void CheckRetractButton(GameObject go)
	{
		if(isTimeToMove == false && allHidden == false)
		{
			if(AimControl.activeInHierarchy)
			{
				foreach(GameObject shootPoint in ShootPoints)
				{
					shootPoint.SetActive(true);
				}

				allHidden = false;
			}
		}
	}

	void Update()
	{
		if(NonTouchTrigger.activeInHierarchy)
		{
			if(GameLogic.Singleton.EnableTouchUI)
			{
				NonTouchTrigger.SetActive(false);
			}
		}

		if(startChecks)
		{
			//Checkies!
			if(isTimeToMove == false && allHidden == false)
			{
				// Any shoot point still active in the hierarchy makes this false. With an empty
				// list it stays true, so the swap happens on the first checked frame.
				bool areTheyAllGone = true;

				foreach(GameObject go in ShootPoints)
				{
					if(go.activeInHierarchy)
					{
						areTheyAllGone = false;
					}
				}

				if(areTheyAllGone == true)
				{
					isTimeToMove = true;
					allHidden = true;
				}
			}

			if(isTimeToMove && allHidden)
			{
				//TIME TO AAAAACT!
				AimControl.SetActive(false);
				MoveControl.SetActive(true);
				MoveMarker.SetActive(true);
				// Clearing isTimeToMove while allHidden stays true keeps both check blocks from
				// running again, so the swap happens once.
				isTimeToMove = false;
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.name == "MainBlob" || (other.transform.parent && other.transform.parent.name =="MainBlob"))
		{
			AimControl.SetActive(true);

			foreach(GameObject go in ShootPoints)
			{
				go.SetActive(true);
			}

			startChecks = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.name == "MainBlob" || (other.transform.parent && other.transform.parent.name =="MainBlob"))
		{
			AimControl.SetActive(false);

			foreach(GameObject go in ShootPoints)
			{
				go.SetActive(false);
			}

			startChecks = false;
		}
	}
}
