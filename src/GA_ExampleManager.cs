/*
 * On start, passes this example's game key and secret key to the analytics submitter, then logs
 * that they were changed.
 */
using UnityEngine;

public class GA_ExampleManager : MonoBehaviour
{
	private string _exampleGameKey = "YOUR_GAME_KEY";
	private string _exampleSecretKey = "YOUR_SECRET_KEY";
	
	void Start()
	{
		GA.API.Submit.SetupKeys(_exampleGameKey, _exampleSecretKey);
		
		GA.Log("Changed GameAnalytics Game Key and Secret Key for this example game.");
	}
}
