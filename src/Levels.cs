using System;

/// <summary>
/// The level file's JSON, read by LevelSelectPanel.
/// </summary>
[Serializable]
public class Levels {
	public LevelElementSerializable[] LevelElements;
}
