/*
 * Options panel with an audio tab and an input tab, switched by clicking the tabs or by LB/RB.
 * m_panelState decides which tab receives the forwarded controller input. The audio tab moves a
 * highlight between slider thumbs and steps the selected slider by 0.1. The slider change methods
 * keep music and SFX at or below master, raise an AudioEvent for each real change, and store the
 * accepted values in fields that ApplyVolumeSettings writes to PlayerPrefs. The input tab only
 * shows the touch, controller or desktop controls view for the detected device.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class OptionsPanel : BasePanel
{
	public List<GameObject> TabButtons;
	public GameObject AudioLabelPanel;
	public GameObject AudioContolsPanel;
	public GameObject InputPanel;
	public GameObject Controller;
	public GameObject Desktop;
	public GameObject Touch;
	public List<GameObject> AudioTabInputElements;
	enum PanelStates { VIDEO = 0, AUDIO, INPUT };
	private PanelStates m_panelState;
	/// <summary>
	/// Mirrors the tab position in TabButtons: 0 for audio and 1 for input. Both clicks and LB/RB
	/// keep it in sync through the show methods.
	/// </summary>
	private int m_panelIndex;
	/// <summary>
	/// Index into AudioTabInputElements; the left/right handlers treat 0 as master, 1 as SFX and 2
	/// as music.
	/// </summary>
	private int m_audioItemIndex;
	public UISlider MasterSlider;
	public UISlider MusicSlider;
	public UISlider SFXSlider;
	/// <summary>
	/// Last values accepted by the change methods. These fields, not the sliders, are what
	/// ApplyVolumeSettings saves and what the master cap compares against.
	/// </summary>
	private float m_sfxSlider = 1f;
	private float m_musicSlider = 1f;
	private float m_masterSlider = 1f;
	
	
	// Use this for initialization
	void Awake ()
	{
		// Uses = rather than +=, so it replaces any click handler already on these two tabs.
		UIEventListener.Get (TabButtons [0]).onClick = showAudio;
		UIEventListener.Get (TabButtons [1]).onClick = showInput;
		//start from the saved volumes, master first so that its cap comes before the others
		MasterSlider.sliderValue = PlayerPrefs.GetFloat ("Audio_Master", 1f);
		MusicSlider.sliderValue = PlayerPrefs.GetFloat ("Audio_Music", 1f);
		SFXSlider.sliderValue = PlayerPrefs.GetFloat ("Audio_SFX", 1f);
	}
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		// Every time the panel is shown, it goes back to the audio tab with the first slider
		// highlighted.
		showAudio (TabButtons [0]);
	}

	#region Event Handling
	
	public override void HandleButtonEvents (OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState)
	{
		//only accept input from player1 and if the menu state is current
		if (player != OuyaSDK.OuyaPlayer.player1 ||
			MenuSystemHandler.Singleton.State != this.MenuState) {
			return;
		}
		//exit menu
		if (button == OuyaSDK.KeyEnum.BUTTON_A && buttonState == OuyaSDK.InputAction.KeyDown) {
			// Closes via OnClose, but the rest of this method still runs for the same event.
			OnClose ();
		}

		//RB & LB keys
		if (button == OuyaSDK.KeyEnum.BUTTON_RB || button == OuyaSDK.KeyEnum.BUTTON_LB) {
			if (buttonState == OuyaSDK.InputAction.KeyDown) {
				// RB moves right and LB moves left, clamped to the tab count; for example, with
				// two tabs RB at index 1 stays at 1 and just re-shows the input tab.
				if (m_panelIndex < TabButtons.Count - 1 && button == OuyaSDK.KeyEnum.BUTTON_RB) {
					m_panelIndex++;
				} else if (m_panelIndex > 0 && button == OuyaSDK.KeyEnum.BUTTON_LB) {
					m_panelIndex--;
				}
				switch (m_panelIndex) {
					case 0:
						showAudio (TabButtons [0]);
						break;
					case 1:
						showInput (TabButtons [1]);
						break;
				}
			}
		}

		//pass the input on to the current tab
		switch (m_panelState) {
			case PanelStates.AUDIO:
				HandleAudioTabInput (player, button, buttonState);
				break;
			case PanelStates.INPUT:
				HandleInputTabInput (player, button, buttonState);
				break;
		}
	}

	/// <summary>
	/// Up and down move the highlighted slider thumb; left and right step the highlighted slider by
	/// 0.1.
	/// </summary>
	private void HandleAudioTabInput (OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState)
	{
		//dpad up
		if (button == OuyaSDK.KeyEnum.BUTTON_DPAD_UP &&
			buttonState == OuyaSDK.InputAction.KeyDown && m_audioItemIndex > 0) {
			ClearAudioHovers ();
			m_audioItemIndex--;
			AudioTabInputElements [m_audioItemIndex].GetComponent<UISlider> ().thumb.SendMessage ("OnHover", true);
		}
		//dpad down
		if (button == OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN &&
			buttonState == OuyaSDK.InputAction.KeyDown && m_audioItemIndex + 1 < AudioTabInputElements.Count) {
			ClearAudioHovers ();
			m_audioItemIndex++;
			AudioTabInputElements [m_audioItemIndex].GetComponent<UISlider> ().thumb.SendMessage ("OnHover", true);
		}
		//dpad left lowers the selected volume
		if (button == OuyaSDK.KeyEnum.BUTTON_DPAD_LEFT && buttonState == OuyaSDK.InputAction.KeyDown) {
			switch (m_audioItemIndex) {
				case 0:
					// Lowering checks the slider's own value; each press subtracts 0.1, for
					// example 1 becomes 0.9.
					if (MasterSlider.sliderValue > 0f) {
						MasterSlider.sliderValue -= 0.1f;
					}
					break;
				case 1:
					if (SFXSlider.sliderValue > 0f) {
						SFXSlider.sliderValue -= 0.1f;
					}
					break;
				case 2:
					if (MusicSlider.sliderValue > 0f) {
						MusicSlider.sliderValue -= 0.1f;
					}
					break;
			}
		}
		//dpad right raises the selected volume
		if (button == OuyaSDK.KeyEnum.BUTTON_DPAD_RIGHT && buttonState == OuyaSDK.InputAction.KeyDown) {
			switch (m_audioItemIndex) {
				case 0:
					// Raising checks the stored field rather than the slider, so the limit is the
					// last value the change method accepted.
					if (m_masterSlider < 1f) {
						MasterSlider.sliderValue += 0.1f;
					}
					break;
				case 1:
					// SFX and music are also held at or below master inside their own change
					// methods.
					if (m_sfxSlider < 1f) {
						SFXSlider.sliderValue += 0.1f;
					}
					break;
				case 2:
					if (m_musicSlider < 1f) {
						MusicSlider.sliderValue += 0.1f;
					}
					break;
			}
		}
	}

	/// <summary>
	/// Removes the thumb highlight from every audio slider before another one is highlighted.
	/// </summary>
	private void ClearAudioHovers ()
	{
		foreach (GameObject go in AudioTabInputElements) {
			UISlider slider = go.GetComponent<UISlider> ();
			slider.thumb.SendMessage ("OnHover", false);
		}
	}

	private void HandleInputTabInput (OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState)
	{
	}

	private void OnPopupSelectionChange (GameObject go, bool isSelected)
	{
	}

	#endregion

	#region Non-Event Methods

	/// <summary>
	/// Clears the tab highlights, hides all three panels and resets the audio selection. Both show
	/// methods call this first, so only one tab's content is visible.
	/// </summary>
	private void hideAll ()
	{
		foreach (GameObject go in TabButtons) {
			go.SendMessage ("OnHover", false);      
		}
		AudioLabelPanel.gameObject.SetActive (false);
		AudioContolsPanel.gameObject.SetActive (false);
		InputPanel.gameObject.SetActive (false);
		m_audioItemIndex = 0;
	}

	/// <summary>
	/// go is the tab button to highlight. This also resets m_panelIndex so that LB/RB continue from
	/// the clicked tab.
	/// </summary>
	private void showAudio (GameObject go)
	{
		//turn off all tabs
		hideAll ();
		//turn on panels for audio
		AudioLabelPanel.gameObject.SetActive (true);
		AudioContolsPanel.gameObject.SetActive (true);
		m_panelState = PanelStates.AUDIO;
		m_panelIndex = 0;
		m_audioItemIndex = 0;
		//turn hover on for audio
		go.SendMessage ("OnHover", true);
		// Assumes at least one audio element and highlights the first, matching m_audioItemIndex
		// 0.
		AudioTabInputElements [0].GetComponent<UISlider> ().thumb.SendMessage ("OnHover", true);
	}
	
	private void showInput (GameObject go)
	{
		hideAll ();
		go.SendMessage ("OnHover", true);
		InputPanel.gameObject.SetActive (true);
		// Desktop is shown as a default before the device check below picks the actual view.
		Desktop.gameObject.SetActive (true);
		Controller.gameObject.SetActive (false);
		Touch.gameObject.SetActive (false);
		m_panelState = PanelStates.INPUT;
		m_panelIndex = 1;

		//show the controls for the current device
		if (MenuSystemHandler.Singleton.GetDeviceType () == MenuSystemHandler.DEVICE_ANDROID || MenuSystemHandler.Singleton.GetDeviceType () == MenuSystemHandler.DEVICE_IOS) {
			Touch.gameObject.SetActive (true);
			Controller.gameObject.SetActive (false);
			Desktop.gameObject.SetActive (false);
		} else if (MenuSystemHandler.Singleton.GetDeviceType () == MenuSystemHandler.DEVICE_OUYA) {
			Touch.gameObject.SetActive (false);
			Controller.gameObject.SetActive (true);
			Desktop.gameObject.SetActive (false);
		} else {
			Touch.gameObject.SetActive (false);
			Controller.gameObject.SetActive (false);
			Desktop.gameObject.SetActive (true);
		}
	}
	#endregion

	#region Audio Settings

	public void OnSFXSliderChange (float value)
	{
		// SFX can't exceed master; for example, master 0.6 and a requested 0.8 gives 0.6, which is
		// written back to the slider.
		value = Mathf.Min (value, m_masterSlider);
		SFXSlider.sliderValue = value;
		// Only a real change raises an AudioEvent, so writing back an unchanged value does not
		// send it again.
		if (value != m_sfxSlider) {
			m_sfxSlider = value;
			AudioEvent.audioEvent (value, AudioEvent.EventType.SFX);
		}
	}

	public void OnMusicSliderChange (float value)
	{
		value = Mathf.Min (value, m_masterSlider);
		MusicSlider.sliderValue = value;
		if (value != m_musicSlider) {
			m_musicSlider = value;
			AudioEvent.audioEvent (value, AudioEvent.EventType.MUSIC);
		}
	}

	public void OnMasterSliderChange (float value)
	{
		// Master itself is not capped. It sends its event first, then lowers music and SFX if they
		// now exceed it; for example, master 0.4 with music 0.7 calls OnMusicSliderChange(0.4).
		m_masterSlider = value;
		AudioEvent.audioEvent (value, AudioEvent.EventType.MASTER);
		//keep music and sfx at or below the master volume
		if (m_musicSlider > m_masterSlider) {
			OnMusicSliderChange (m_masterSlider);
		}
		if (m_sfxSlider > m_masterSlider) {
			OnSFXSliderChange (m_masterSlider);
		}
	}

	/// <summary>
	/// Saves the stored field values, not the slider positions. Awake reads the same keys back with
	/// 1 as the default.
	/// </summary>
	public void ApplyVolumeSettings ()
	{
		PlayerPrefs.SetFloat ("Audio_SFX", m_sfxSlider);
		PlayerPrefs.SetFloat ("Audio_Music", m_musicSlider);
		PlayerPrefs.SetFloat ("Audio_Master", m_masterSlider);
	}

	#endregion
}
