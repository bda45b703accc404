/*
 * Store panel for buying the full game on OUYA. A purchase can be requested only when the SDK
 * reports IAP init complete and the shared MenuSystemHandler.PurchaseState is one of three idle
 * states. A request sets a five-second deadline, sets WAIT_REQUEST_PURCHASE and hides the buy
 * button. The purchase listener callbacks either record the unlock or return to an idle state and
 * restore the button, while FixedUpdate turns an unanswered request into IDLE_PURCHASE_TIMEOUT
 * with an error message. Once the game is unlocked, the buy button is relabelled Next and leads on
 * to the completion or main menu flow.
 */
using UnityEngine;
using System;

public class StorePanel : BasePanel, OuyaSDK.IPurchaseListener {
	public GameObject BuyButton;
	public UILabel PanelText;
	/// <summary>
	/// DateTime.MinValue means no request is pending, and FixedUpdate skips the timeout check while
	/// it holds.
	/// </summary>
	private DateTime m_timerRequestPurchase = DateTime.MinValue;

	// Use this for initialization
	void Awake ()
	{
		// Registered here and unregistered in OnDestroy, so purchase callbacks stop reaching this
		// panel once it is destroyed.
		OuyaSDK.registerPurchaseListener (this);
		UIEventListener.Get (BuyButton).onClick = OnButtonClick;
        // Either the saved pref or the shared state counts as unlocked; both lead to the
        // already-owned message.
        if (OuyaSDK.IsOUYA()) {
            if ((PlayerPrefs.HasKey("FULL_GAME_UNLOCKED") && PlayerPrefs.GetInt("FULL_GAME_UNLOCKED") == 1) ||
                MenuSystemHandler.PurchaseState == MenuSystemHandler.PurchaseStates.FULL_GAME_UNLOCKED) {
                SayThankYou(true);
            }
        }
	}

	void OnDestroy ()
	{
		OuyaSDK.unregisterPurchaseListener (this);
	}

	#region Event Handling
	
	public override void HandleButtonEvents (OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState)
	{
		// Input from any player is accepted here; O acts as a press of the buy button.
		if (button == OuyaSDK.KeyEnum.BUTTON_O && buttonState == OuyaSDK.InputAction.KeyDown) {
			OnButtonClick (BuyButton.gameObject);
		}
		//exit menu
		if (button == OuyaSDK.KeyEnum.BUTTON_A && buttonState == OuyaSDK.InputAction.KeyDown) {
			OnClose ();
		}

	}

	#endregion

	#region store events

	//method invoked by UIEventListener.Get (BuyButton).onClick
	private void OnButtonClick (GameObject go)
	{
		Debug.Log (string.Format("OnButtonClick MenuSystemHandler.PurchaseState={0}", MenuSystemHandler.PurchaseState));
		//first, check that we're marked at a state suitable for make said purchase and that ISS is available
		if (OuyaSDK.isIAPInitComplete () &&
            (MenuSystemHandler.PurchaseState == MenuSystemHandler.PurchaseStates.IDLE_RECEIPT_TIMEOUT ||
			MenuSystemHandler.PurchaseState == MenuSystemHandler.PurchaseStates.IDLE_RECEIPT_NOT_FOUND ||
			MenuSystemHandler.PurchaseState == MenuSystemHandler.PurchaseStates.IDLE_PURCHASE_TIMEOUT)) {
			
			//then, request to make a purchase and wait for an answer in the form of OuyaPurchaseOnSuccess or OuyaPurchaseOnFailure
			m_timerRequestPurchase = DateTime.Now + TimeSpan.FromSeconds (5);
			// The result arrives later through the IPurchaseListener methods below.
			OuyaSDK.requestPurchase ((OuyaSDK.Purchasable)"Gravi_Unlock_Demo");
			// WAIT_REQUEST_PURCHASE is not one of the three idle states, so it blocks a second
			// request and also arms the FixedUpdate timeout.
			MenuSystemHandler.PurchaseState = MenuSystemHandler.PurchaseStates.WAIT_REQUEST_PURCHASE;
			Debug.Log (string.Format ("OnButtonClick: PurchaseState={0}", MenuSystemHandler.PurchaseState));
			// Stays hidden until a purchase callback or SayThankYou shows it again.
			BuyButton.gameObject.SetActive (false);

		//after confirmation of full game unlock, advance to the next level
        } else if (PlayerPrefs.HasKey("FULL_GAME_UNLOCKED") && PlayerPrefs.GetInt("FULL_GAME_UNLOCKED") == 1) {
            // For scene indices above 2, levelEvent receives the current scene name with the index
            // minus one (for example, scene 5 passes 4) and the complete menu opens; otherwise the
            // main menu opens.
            if (Application.loadedLevel > 2) {
                LevelEvent.levelEvent(Application.loadedLevelName, Application.loadedLevel - 1, LevelEvent.LevelState.COMPLETE);
                MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.COMPLETE);
            } else {
                MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.MAIN);
            }
        }
	}
	
	/// <summary>
	/// alreadyOwnIt picks the message text. Any exception inside is swallowed, so a missing
	/// reference can't break the unlock flow that called this.
	/// </summary>
	private void SayThankYou (bool alreadyOwnIt)
	{
        try {
            //update the UI Label with a thank you message
            MenuSystemHandler.Singleton.ErrorMessageLabel.gameObject.SetActive(false);

            if (PanelText) {
                if (alreadyOwnIt) {
                    PanelText.text = "Gravi is already unlocked";
                } else {
                    PanelText.text = "Thank you for your purchase";
                }
            } else {
                Debug.LogError("PanelText is null");
            }

            //Turn the buy button into a next button for flow
            if (BuyButton) {
                if (BuyButton.gameObject) {
                    BuyButton.gameObject.SetActive(true);
                    // After relabelling, a click reaches the unlocked branch of OnButtonClick when
                    // the FULL_GAME_UNLOCKED pref is 1.
                    if (BuyButton.transform.GetComponentInChildren<UILabel>()) {
                        BuyButton.transform.GetComponentInChildren<UILabel>().text = "Next";
                    } else {
                        Debug.LogError("BuyButton.UILabel is null");
                    }
                } else {
                    Debug.LogError("BuyButton.gameObject is null");
                }
            } else {
                Debug.LogError("BuyButton is null");
            }
        } catch (Exception) {
        }
    }
	#endregion
	#region IPurchaseListener implementation
	
	public void OuyaPurchaseOnSuccess (OuyaSDK.Product product)
	{
		Debug.Log (System.Reflection.MethodBase.GetCurrentMethod ().ToString ());
		// Records the unlock both in the shared state and in the FULL_GAME_UNLOCKED pref, which
		// Awake and OnButtonClick check.
		MenuSystemHandler.PurchaseState = MenuSystemHandler.PurchaseStates.FULL_GAME_UNLOCKED;
		Debug.Log (string.Format ("OuyaPurchaseOnSuccess: PurchaseState={0}", MenuSystemHandler.PurchaseState));
		PlayerPrefs.SetInt ("FULL_GAME_UNLOCKED", 1);
		// Clearing the deadline stops FixedUpdate from reporting a timeout after the success.
		m_timerRequestPurchase = DateTime.MinValue;
		SayThankYou (false);
	}
	
	public void OuyaPurchaseOnFailure (int errorCode, string errorMessage)
	{
        Debug.LogError(string.Format("OuyaPurchaseOnFailure: error={0} errorMessage={1}", errorCode, errorMessage));
        // Failure and cancel both return to IDLE_RECEIPT_NOT_FOUND, one of the states from which a
        // new request is allowed.
        MenuSystemHandler.PurchaseState = MenuSystemHandler.PurchaseStates.IDLE_RECEIPT_NOT_FOUND;
        Debug.Log (string.Format ("OuyaPurchaseOnFailure: PurchaseState={0}", MenuSystemHandler.PurchaseState));
        m_timerRequestPurchase = DateTime.MinValue;
		// Restores the buy button and the default offer text that a purchase attempt had replaced.
		BuyButton.gameObject.SetActive (true);
		PanelText.text = "Receive the full version of Gravi with all of the levels and achievements.";
        MenuSystemHandler.Singleton.ErrorMessageLabel.text = "There was an error during purchase, please try again in a little while.";
        MenuSystemHandler.Singleton.ErrorMessageLabel.gameObject.SetActive(true);
	}
	
	public void OuyaPurchaseOnCancel ()
	{
		Debug.Log (System.Reflection.MethodBase.GetCurrentMethod ().ToString ());
		MenuSystemHandler.PurchaseState = MenuSystemHandler.PurchaseStates.IDLE_RECEIPT_NOT_FOUND;
        Debug.Log (string.Format ("OuyaPurchaseOnCancel: PurchaseState={0}", MenuSystemHandler.PurchaseState));
		m_timerRequestPurchase = DateTime.MinValue;
		BuyButton.gameObject.SetActive (true);
		PanelText.text = "Receive the full version of Gravi with all of the levels and achievements.";		
	}
	#endregion
	
	/// <summary>
	/// Runs each physics step. When the five-second deadline passes with no callback and the state
	/// is still WAIT_REQUEST_PURCHASE, the request counts as timed out; for example, a request made
	/// at time t times out on the first step after t plus 5 seconds.
	/// </summary>
	private void FixedUpdate ()
	{
        //handle request purchase timeout
		if (OuyaSDK.IsOUYA () &&
            m_timerRequestPurchase != DateTime.MinValue && m_timerRequestPurchase < DateTime.Now &&
            MenuSystemHandler.PurchaseState == MenuSystemHandler.PurchaseStates.WAIT_REQUEST_PURCHASE) {
            m_timerRequestPurchase = DateTime.MinValue;
            // IDLE_PURCHASE_TIMEOUT is one of the states from which OnButtonClick allows a new
            // request.
            MenuSystemHandler.PurchaseState = MenuSystemHandler.PurchaseStates.IDLE_PURCHASE_TIMEOUT;
            Debug.Log(string.Format("FixedUpdate: PurchaseState={0}", MenuSystemHandler.PurchaseState));
            MenuSystemHandler.Singleton.ErrorMessageLabel.text = "Could not connect to the store. Internet connection is required, please check your connection.";
            MenuSystemHandler.Singleton.ErrorMessageLabel.gameObject.SetActive(true);
		}
	}
}
