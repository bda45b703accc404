/*
 * Decides at startup whether the expansion content must be fetched. With no expansion path it does
 * nothing more. With no main OBB file it sets the public key and shows the large-download prompt.
 * Otherwise it shows the splash screen, which Awake hides first. Proceed starts the Java
 * downloader and hides the prompt, and Cancel quits.
 */
using UnityEngine;

public class GoogleDownloader : MonoBehaviour 
{
	static string expPath;
	
	public NoobDownloader NoobGameObject;
	public SplashTransition SplashScreenRoot;
	public GameObject LargeDownload;
	public UISlider ProgressBar;
	public GameObject Proceed;
	public GameObject Cancel;
	
	void Awake ()
	{
		NGUITools.SetActive(SplashScreenRoot.gameObject, false);
		
		UIEventListener.Get(Proceed).onClick += OnClickProceed;
		UIEventListener.Get(Cancel).onClick += OnClickCancel;
	}
	
	void OnClickCancel (GameObject go)
	{
		Application.Quit();
	}
	
	void OnClickProceed (GameObject go)
	{
		NoobSDK.JavaInitDownloader();
		NGUITools.SetActive(LargeDownload.gameObject, false);
	}
	
	void Start () 
	{
		expPath = NoobSDK.GetExpansionFilePath();
		if(expPath == null) //no external media
		{
			return;//We're done
		}
		
		string mainPath = NoobSDK.GetMainOBBPath(expPath);
		
		if(mainPath == null)
		{
			NoobSDK.JavaSetGooglePublicKey(NoobGameObject.GooglePublicKey);
			NGUITools.SetActive(LargeDownload.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(SplashScreenRoot.gameObject, true);
		}
	}
}
