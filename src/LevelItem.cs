using System;

/// <summary>
/// One level button of the level select; Id, Level, Name and Locked are filled from the level
/// file for the chapter shown.
/// </summary>
[Serializable]
public class LevelItem {
	public UIImageButton Button;
	public int Id;
	public int Level;
	public string Name;
	public bool Locked;
}
