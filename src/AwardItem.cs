/// <summary>
/// One award entry of the awards panel; Disabled is the cover shown while the award is not earned.
/// </summary>
public class AwardItem {
	public int id;
	public UISprite icon;
	public UISprite Disabled;
	public UILabel Title;
	public UILabel Desc;
}
