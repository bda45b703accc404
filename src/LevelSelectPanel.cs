/*
 * Level chooser shown in tabs of ten. Level data is read once in Awake. PopulateLevels copies one
 * tab's entries onto the fixed LevelItem buttons, taking each lock state from PlayerPrefs or from
 * the data default; it runs on Start, on enable and whenever LB, RB or a chapter click changes the
 * tab. Hovering a button moves the cursor and fills the details pane from saved stats, and O or a
 * click loads the chosen level's scene if it is unlocked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using static OuyaSDK;
using LitJson;


/// <summary>
/// One level as stored in the level data; Locked is the default used only when PlayerPrefs has no
/// lock key for that level.
/// </summary>
[Serializable]
public class LevelElementSerializable {
	public int Id;
	public string Name;
	public string Default;
	public string Hover;
	public string Pressed;
	public string NGUILabelText;
	public int Level;
	public bool Locked = true;
}

public class LevelSelectPanel : BasePanel {

	public TextAsset LevelFile;
	public List<LevelItem> LevelElements;
	
    // added for OUYA
    public List<GameObject> Chapters;
    public UILabel LevelHeader;
    public UITexture LevelImage;
    public UILabel BestScore;
    public UILabel BestTime;
    public UILabel Collectable;
    public UILabel Deaths;
    public UILabel TotalDeaths;
	public List<Texture> LevelTextures;
	
	/// <summary>
	/// Set by LoadLevelData in Awake, before Start or OnEnable call PopulateLevels.
	/// </summary>
	private Levels m_levels;
	private int m_levelCursorIndex = 0;
    /// <summary>
    /// One-based tab number; tab t shows the data entries from 10 * (t - 1) on.
    /// </summary>
    private int m_tabGroup = 1;
    private int m_totalTabs = 1;

	void Awake(){
		
		foreach (LevelItem li in LevelElements)
		{
			UIEventListener.Get(li.Button.gameObject).onClick += this.OnButtonClick;
			UIEventListener.Get(li.Button.gameObject).onHover += this.OnButtonMouseOver;
		}

        foreach (GameObject go in Chapters)
        {
            UIEventListener.Get(go).onClick += this.OnChapterClick;
        }
		
        LoadLevelData();
		
	}

   
	void Start () {
       		
        PopulateLevels();
        
    }
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		PopulateLevels();
	}

	public override void HandleButtonEvents (OuyaPlayer player, KeyEnum button, InputAction buttonState)
	{
		base.HandleButtonEvents (player, button, buttonState);
		// The same filter as the base, whose return does not reach here.
		if(player != OuyaPlayer.player1 || MenuSystemHandler.Singleton.State != MenuState){
			return;
		}
		
        // added for OUYA
        if (button == KeyEnum.BUTTON_RB && buttonState == InputAction.KeyDown)
        {
            // RB and LB step one tab within 1 to m_totalTabs, refill the buttons and put the
            // cursor back on the first one.
            if (m_tabGroup < m_totalTabs)
            {
                m_tabGroup += 1;
                PopulateLevels();
                m_levelCursorIndex = 0;
                LevelElements[m_levelCursorIndex].Button.SendMessage("OnHover", true);
            }
        }
        if (button == KeyEnum.BUTTON_LB && buttonState == InputAction.KeyDown)
        {
            if (m_tabGroup > 1)
            {
                m_tabGroup -= 1;
                PopulateLevels();
                m_levelCursorIndex = 0;
                LevelElements[m_levelCursorIndex].Button.SendMessage("OnHover", true);
            }
        }

		if (button == KeyEnum.BUTTON_DPAD_LEFT && buttonState == InputAction.KeyDown) {
			if(m_levelCursorIndex > 0){
				ClearHovers();
				m_levelCursorIndex--;
				LevelElements[m_levelCursorIndex].Button.SendMessage("OnHover",true);
			}
		}else if (button == KeyEnum.BUTTON_DPAD_RIGHT && buttonState == InputAction.KeyDown) {
			if(m_levelCursorIndex+1 < LevelElements.Count){
				ClearHovers();
				m_levelCursorIndex++;
				LevelElements[m_levelCursorIndex].Button.SendMessage("OnHover",true);
			}
		}
		
		if (button == KeyEnum.BUTTON_O && buttonState == InputAction.KeyDown) {
			OnButtonClick(LevelElements[m_levelCursorIndex].Button.gameObject);
		}
		
	}

    private void OnChapterClick(GameObject go)
    {
        // Chapters are numbered from 1 by list position, so the second chapter selects tab 2. A
        // chapter past m_totalTabs leaves the buttons unchanged, because PopulateLevels skips it,
        // but the cursor still resets.
        int count = 1;
        foreach (GameObject tmp in this.Chapters)
        {
            if (tmp.name == go.name)
            {
               
                m_tabGroup = count;
                PopulateLevels();
                m_levelCursorIndex = 0;
                LevelElements[m_levelCursorIndex].Button.SendMessage("OnHover", true);
            }
            count += 1;
        }
    }

	private void OnButtonMouseOver(GameObject go, bool isHover){
		
		if(isHover){
			int count = 0;
			foreach(LevelItem tmp in this.LevelElements)
			{
				if(tmp.Button.name == go.name){
					m_levelCursorIndex = count;
                    // D-pad moves land here too, because the OnHover message sent to a button
                    // reaches its UIEventListener.
                    PopulateLevelDetails(tmp);
				}	
				count ++;
			}
			
		}	
		
	}
	
    private void PopulateLevelDetails(LevelItem li)
    {
		LevelHeader.text = string.Format("Level {0}", li.Level);
        // All keys are built from the level's Name; PlayerPrefs.GetInt gives 0 for a missing key,
        // so an unplayed level shows a score and deaths of 0.
        string scoreKey = string.Format("GraviScores_{0}", li.Name);
        string deathKey = string.Format("{0}DeathCount", li.Name);
        string totalDeathKey = string.Format("{0}LifetimeDeathCount", li.Name);
        string timeKey = string.Format("GraviTimes_{0}", li.Name);
		// The preview is the texture whose name equals the button's normal sprite name; with no
		// match, the texture is set to null.
		this.LevelImage.mainTexture = LevelTextures.Find(lt => lt.name == li.Button.normalSprite);
        BestScore.text = PlayerPrefs.GetInt(scoreKey).ToString();
        if (PlayerPrefs.HasKey(timeKey))
        {
            TimeSpan t = TimeSpan.FromSeconds(PlayerPrefs.GetInt(timeKey));
            BestTime.text = string.Format("{0:hh\\:mm\\:ss}",t);
        } else {
			BestTime.text = "00:00:00";
		}
        Deaths.text = PlayerPrefs.GetInt(deathKey).ToString();
        TotalDeaths.text = PlayerPrefs.GetInt(totalDeathKey).ToString();

        string collectKey = string.Format("Collectable_{0}",li.Name);
		// Only the key's presence is checked, so any stored value counts as found.
		if (PlayerPrefs.HasKey(collectKey)) {
			this.Collectable.text = "Found";
		} else {
			this.Collectable.text = "Not Found";
		}

    }

	private void OnButtonClick(GameObject go) {
		foreach (LevelItem li in this.LevelElements)
		{
			// The scene index is Level + 1, the inverse of LevelCompletePanel's level = loaded
			// scene - 1; a locked level does nothing.
			if(li.Button.name == go.name && !li.Locked){
				LoadEvent.loadEvent(li.Level+1,LoadEvent.LoadStates.START);
			}
		}
	}

	private void ClearHovers(){
		foreach (LevelItem li in this.LevelElements)
		{
			li.Button.SendMessage("OnHover",false);
		}
	}

	private void LoadLevelData (){
		
		byte[] decryptedBytes = CompressionManager.Decrypt(LevelFile.bytes);
		string jsonText = Encoding.ASCII.GetString(decryptedBytes);
		m_levels = JsonMapper.ToObject<Levels>(jsonText);
			
        // Integer division: 40 entries give 4 tabs, and with 45 the last 5 entries fall on no tab.
        m_totalTabs = m_levels.LevelElements.Length / 10;
	}

	private void PopulateLevels(){
        
        if (m_tabGroup <= m_totalTabs)
        {
			// Example: tab 3 starts at entry 20, and each LevelItem in turn takes the next entry,
			// so ten buttons show entries 20 to 29.
			int offsetLevel = 10 * (m_tabGroup - 1);
			foreach(LevelItem li in LevelElements){

				LevelElementSerializable le = m_levels.LevelElements[offsetLevel];
				li.Id = le.Id;
				li.Level = le.Level;
				
				string levelKey = string.Format("Level_{0}_locked",le.Level);
				
				// A stored value above 0 unlocks, a stored 0 or less locks, and with no key the
				// data's Locked default applies.
				if(PlayerPrefs.HasKey(levelKey) && PlayerPrefs.GetInt(levelKey) > 0){
					li.Locked = false;
				}else if(PlayerPrefs.HasKey(levelKey)){
					li.Locked = true;
				}else{
					li.Locked = le.Locked;					
				}
				Transform lockIcon = TransformUtil.GetNameInChildren(li.Button.transform, "LockIcon");
				if(null != lockIcon){
					if(li.Locked){
						lockIcon.gameObject.SetActive(true);
					}else{
						lockIcon.gameObject.SetActive(false);
					}
				}else{
				
					Debug.Log(string.Format("BlackOut Not found for level {0} ",li.Button.name));
				}
				
				li.Button.GetComponentInChildren<UILabel>().text = li.Level.ToString();
				li.Name = le.Name;	
				li.Button.normalSprite = le.Default;
				li.Button.hoverSprite = le.Hover;
				li.Button.pressedSprite = le.Pressed;
				// Setting the target sprite to the new default, then sending OnHover false,
				// redraws a button that was hovered on the previous tab in its normal state.
				li.Button.target.spriteName = le.Default;
				li.Button.SendMessage("OnHover", false);
				offsetLevel++;
            }
		}
	}
	
}
