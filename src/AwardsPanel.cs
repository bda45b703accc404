/*
 * Shows the award list. On wake it reads award text from a TextAsset. Each enable rebuilds one
 * AwardItem per award GameObject from that data, then shows or hides each item's dark overlay from
 * saved PlayerPrefs flags. While the menu state equals MenuState, player one scrolls with the
 * D-pad and A closes the panel through BasePanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static OuyaSDK;
using LitJson;
using System.Text;

[Serializable]
public class AwardsJSON  {
	/// <summary>
	/// Entries are used by position, not by Id: entry i fills the i-th GameObject in Awards.
	/// </summary>
	public AwardElementSerializable[] AwardElements;
}

[Serializable]
public class AwardElementSerializable {
	public int Id;
	public string Header;
	public string Text;
	public string Icon;
}

public class AwardsPanel : BasePanel {
    
	public TextAsset AwardsFile;
	public UIGrid Grid;
	public List<GameObject> Awards;
	public List<AwardItem> AwardsList = new List<AwardItem>();
	public UIScrollBar ScrollBar;

	/// <summary>
	/// Filled in Awake, which Unity runs before this object's first OnEnable, so PopulateAwards can
	/// rely on it.
	/// </summary>
	private AwardsJSON m_awards;

	void Awake () {

		LoadAwardData();
		
	}
	
	public override void OnEnable () {
		base.OnEnable ();
		PopulateAwards ();
		UpdateAwards ();
	}

	public override void HandleButtonEvents(OuyaPlayer player, KeyEnum button, InputAction buttonState)
	{
		base.HandleButtonEvents (player, button, buttonState);
		// The same filter as the base, whose return does not reach here.
		if(player != OuyaPlayer.player1 || MenuSystemHandler.Singleton.State != MenuState){
			return;
		}
		
		// Each press moves the bar by 0.1 of its 0 to 1 range, and only while the bar is not
		// already at the end it moves toward.
		if (button == KeyEnum.BUTTON_DPAD_UP && buttonState == InputAction.KeyDown) {
			if(ScrollBar.scrollValue > 0)
				ScrollBar.scrollValue -= 0.1f;
		}
		
		if (button == KeyEnum.BUTTON_DPAD_DOWN && buttonState == InputAction.KeyDown) {
			if(ScrollBar.scrollValue < 1)
				ScrollBar.scrollValue += 0.1f;
		}
	}

	public void UpdateAwards(){

		int i = 0;
		// The item's position picks the key, so the first item reads Awards_0_Key; a value above 0
		// hides the overlay, and a missing key or 0 shows it.
		foreach(AwardItem ai in AwardsList){
			string key = string.Format("Awards_{0}_Key", i);
			if(PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) > 0){
				ai.Disabled.gameObject.SetActive(false);
			}else{
				ai.Disabled.gameObject.SetActive(true);
			}
			i++;		
		}

	}

	private void PopulateAwards(){
		AwardsList.Clear ();
		int i = 0;
		foreach (GameObject go in Awards) {
			AwardItem awardItem = new AwardItem();
			awardItem.id = i;
			// Child parts are found by upper-cased name fragments, inactive sprites included; a
			// later match overwrites an earlier one.
			foreach (UISprite sp in go.GetComponentsInChildren<UISprite>(true)) {
				if (sp.name.ToUpper ().Contains ("GRAVIICON")) {
					awardItem.icon = sp;
				}
				
				if (sp.name.ToUpper ().Contains ("BLACKBOX")) {
					awardItem.Disabled = sp;
				}
				
			}
			
			foreach (UILabel lb in go.GetComponentsInChildren<UILabel>()) {
				if (lb.name.ToUpper ().Contains ("DESC")) {
					awardItem.Desc = lb;
				}else if(lb.name.ToUpper().Contains("TITLE")){
					awardItem.Title = lb;
				}
			}
			// Requires AwardElements to hold at least as many entries as Awards, and every award
			// object to have the icon, title and description children matched above.
			awardItem.icon.spriteName = m_awards.AwardElements[i].Icon;
			awardItem.Title.text = m_awards.AwardElements[i].Header;
			awardItem.Desc.text = m_awards.AwardElements[i].Text;
			
			AwardsList.Add (awardItem);
			i++;
		}
		
	}

	private void LoadAwardData(){
		// The bytes pass through CompressionManager.Decrypt and are read as ASCII before LitJson
		// maps the JSON onto AwardsJSON by field name.
		byte[] decryptedBytes = CompressionManager.Decrypt(AwardsFile.bytes);
		string jsonText = Encoding.ASCII.GetString(decryptedBytes);
		m_awards = JsonMapper.ToObject<AwardsJSON>(jsonText);
	}
}
