using UnityEngine;

/// <summary>
/// Wrapper class for storing the screen saved in PlayerPrefs.
/// </summary>
public static class SYRINIAScreen
{
	/// <summary>
	/// Determines whether a screen width has been saved.
	/// </summary>
	/// <returns>true if a width is saved; otherwise, false.</returns>
	public static bool HasWidth { get { return PlayerPrefs.HasKey("ScreenWidth"); } }

	/// <summary>
	/// Gets or sets width of the screen or returns MaxWidth.
	/// </summary>
	/// <value>The width.</value>
	public static int Width
	{
		// With nothing saved, this falls back to the width of the last listed resolution.
		get
		{
			if (HasWidth)
				return PlayerPrefs.GetInt("ScreenWidth");
			else return MaxWidth;
		}
		set
		{
			PlayerPrefs.SetInt("ScreenWidth", value);
		}
	}

	/// <summary>
	/// Determines whether this instance has height.
	/// </summary>
	/// <returns><c>true</c> if this instance has height; otherwise, <c>false</c>.</returns>
	public static bool HasHeight { get { return PlayerPrefs.HasKey("ScreenHeight"); } }

	/// <summary>
	/// Gets or sets the height of the screen or returns MaxHeight.
	/// </summary>
	/// <value>The height.</value>
	public static int Height
	{
		get
		{
			// Same check as HasHeight; with nothing saved, this falls back to MaxHeight.
			if (PlayerPrefs.HasKey("ScreenHeight"))
				return PlayerPrefs.GetInt("ScreenHeight");
			else return MaxHeight;
		}
		set
		{
			PlayerPrefs.SetInt("ScreenHeight", value);
		}
	}

	/// <summary>
	/// Determines whether this instance has full screen.
	/// </summary>
	/// <returns><c>true</c> if this instance has full screen; otherwise, <c>false</c>.</returns>
	public static bool HasFullScreen { get { return PlayerPrefs.HasKey("Fullscreen"); } }

	/// <summary>
	/// Gets or sets a value indicating whether this SYRINIAScreen is full screen.
	/// </summary>
	/// <value><c>true</c> if full screen; otherwise, <c>false</c>.</value>
	public static bool FullScreen
	{
		get
		{
			// Stored as 1 or 0; any other stored number reads as windowed, and nothing saved means
			// full screen.
			if (HasFullScreen)
				return 1 == PlayerPrefs.GetInt("Fullscreen");
			else return true;
		}
		set
		{
			PlayerPrefs.SetInt("Fullscreen", value ? 1 : 0);
		}
	}

	/// <summary>
	/// Gets the maximum width.
	/// </summary>
	/// <value>The max width.</value>
	public static int MaxWidth
	{
		get 
		{
			Resolution[] resolutions = Screen.resolutions;
			// Screen.resolutions is ordered lowest to highest, so the last entry is the largest;
			// an empty list gives 1280 by 720.
			if (resolutions.Length > 0)
				return resolutions[resolutions.Length - 1].width;
			else return 1280;
		}
	}

	/// <summary>
	/// Gets the maximum height.
	/// </summary>
	/// <value>The max height.</value>
	public static int MaxHeight
	{
		get
		{
			Resolution[] resolutions = Screen.resolutions;
			if (resolutions.Length > 0)
				return resolutions[resolutions.Length - 1].height;
			else return 720;
		}
	}

	/// <summary>
	/// Sets the resolution.
	/// </summary>
	/// <param name="width">The new width.</param>
	/// <param name="height">The new height.</param>
	/// <param name="fullScreen">If set to <c>true</c> new full screen.</param>
	public static void SetResolution(int width, int height, bool fullScreen)
	{
		Width = width;
		Height = height;
		FullScreen = fullScreen;
		// The prefs are saved before the resolution is applied, so the choice persists even if the
		// mode change fails.
		PlayerPrefs.Save();
		Screen.SetResolution (width, height, fullScreen);
	}
}
