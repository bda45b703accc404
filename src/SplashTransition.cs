/*
 * Runs the splash screen. After a delay it fades every child widget of the panel, and once the
 * sprite is fully transparent it either streams the level bundle, loads the scene directly, or
 * shows the download choice. FixedUpdate drives the progress bar, first from the bundle download
 * and then from the async scene load, and keeps the bundle in a static field. Escape quits at any
 * time.
 */
using UnityEngine;
using System.Collections;

public class SplashTransition : MonoBehaviour {

	#region Public Variables

	public float iSecondsToWait = 2.0f;
	public float fFadeDuration = 0.2f;
	public string sSceneToLoad;
	public UIPanel SplashLoader;
	public UISlider ProgressBar;
	public UILabel LoadingLevels;
	public UIPanel ContentDownload;

	#endregion Public Variables

	#region Private Variables

	UIPanel panel;
	UISprite thisSprite;
	bool startFade;

	#endregion Private variables

	#region Static Variables

	private static SplashTransition mInstance;
	static AsyncOperation m_loadOp;
	public static string SceneToLoad = string.Empty;
	[HideInInspector]
	public static bool DownloaderShowing = false;
	WWW m_www;
	[HideInInspector]
	public static AssetBundle bundle;

	public static SplashTransition Singleton
	{
		get
		{
			return mInstance;
		}
	}

	#endregion Static Variables

	void Awake()
	{
		mInstance = this;

		//Switch For Resolutions
		if(SYRINIAScreen.HasWidth && SYRINIAScreen.HasHeight)
		{
			SYRINIAScreen.SetResolution(SYRINIAScreen.Width, SYRINIAScreen.Height, SYRINIAScreen.FullScreen);
		}	
		else
		{
			SYRINIAScreen.SetResolution(SYRINIAScreen.MaxWidth, SYRINIAScreen.MaxHeight, true);
		}
	}

	// Use this for initialization
	void Start () 
	{
		// With 2 stored here, the end of the fade loads sSceneToLoad directly, unless the key
		// changes before then.
		PlayerPrefs.SetInt("ContentDownloaded", 2);

	 	thisSprite = GetComponent<UISprite>();
		panel = thisSprite.panel;
		StartCoroutine(startFadePanel());
	}

	public void StartDownload()
	{
		ContentDownload.gameObject.SetActive(false);
		StartCoroutine("LoadLevels");
	}

	public void SkipDownload()
	{
		ContentDownload.gameObject.SetActive(false);
		LoadLevelAsync(sSceneToLoad);
	}
	
	IEnumerator startFadePanel()
	{
		yield return new WaitForSeconds(iSecondsToWait);
		fadePanel();
	}

	/// <summary>
	/// Stores the operation in the static m_loadOp so FixedUpdate can show its progress, and
	/// records the scene name in SceneToLoad.
	/// </summary>
	public static AsyncOperation LoadLevelAsync(string sceneName)
	{
		m_loadOp = Application.LoadLevelAsync(sceneName);

		SceneToLoad = sceneName;

		return m_loadOp;
	}
	
	public IEnumerator LoadLevels()
	{
		startFade = false;

		NGUITools.SetActive(SplashLoader.gameObject, true);
		NGUITools.SetActive(LoadingLevels.gameObject, true);

		string url = "https://downloads.example/Gravi/Streamed_Android_Levels.unity3d";
		// The 3 is the cache version: a bundle already cached under this URL and version is loaded
		// from the cache instead of being downloaded again. FixedUpdate polls m_www; this
		// coroutine only yields until the download finishes.
		m_www = WWW.LoadFromCacheOrDownload (url, 3);

		yield return m_www;
	}

	void fadePanel()
	{
		UIWidget[] widgets = panel.GetComponentsInChildren<UIWidget>();
		
		foreach(UIWidget widget in widgets)
		{
		    TweenColor.Begin(widget.gameObject, 1.0f, new Color(1,1,1,0));
		}
		
		startFade = true;
	}

	void FixedUpdate()
	{
		if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}

		// The tweens take alpha to 0 over one second. Clearing startFade first makes the branch
		// below run once per fade.
		if(startFade && thisSprite.alpha == 0.0f)
		{
			startFade = false;
			
			// A value of 1 marks an earlier download that finished without error, and 2 loads the
			// scene without the bundle. A missing key shows the download choice panel, which
			// StartDownload and SkipDownload both hide.
			if(PlayerPrefs.HasKey("ContentDownloaded"))
			{
				if(PlayerPrefs.GetInt("ContentDownloaded") == 1)
				{
					StartCoroutine("LoadLevels");
				}
				else if(PlayerPrefs.GetInt("ContentDownloaded") == 2)
				{
					ContentDownload.gameObject.SetActive(false);
					LoadLevelAsync(sSceneToLoad);
					LoadingLevels.text = "Loading Levels ...";
					NGUITools.SetActive(LoadingLevels.gameObject, true);
				}
			}
			else
			{
				NGUITools.SetActive(ContentDownload.gameObject, true);
			}
		}
		
		// While downloading, the bar mirrors progress; once done, the bundle is kept in the static
		// field, the download disposed and m_www nulled so this runs once. Only a download without
		// an error counts as downloaded.
		if(m_www != null && m_www.progress < 1.0f && m_www.isDone == false)
		{
			ProgressBar.sliderValue = m_www.progress;
		}
		else if(m_www != null && m_www.isDone)
		{
			ProgressBar.sliderValue = 0.0f;
			bundle = m_www.assetBundle;
			LoadLevelAsync(sSceneToLoad);
			LoadingLevels.text = "Loading Levels Complete...";
			
			if (m_www.error == null) {
				PlayerPrefs.SetInt("ContentDownloaded", 1);
			}
			m_www.Dispose();
			m_www = null;
		}
		
		if(Application.isLoadingLevel)
		{
			// Requiring m_www to be null stops the scene-load progress from overwriting the
			// download progress. When the load is done, the bar is set to full, the loader is
			// hidden and m_loadOp is cleared.
			if(m_loadOp != null && m_www == null)
			{
				if(m_loadOp.isDone == false)
				{
					LoadingLevels.text = "Starting Game...";
					NGUITools.SetActive(SplashLoader.gameObject, true);
					ProgressBar.sliderValue = m_loadOp.progress;
				}
				else
				{
					ProgressBar.sliderValue = 1.0f;
					SplashLoader.gameObject.SetActive(false);
					m_loadOp = null;
				}
			}
		}
	}
}
