// Stands in for the GameAnalytics plug-in (GA): no service is reached; the keys are kept and log
// lines go to the console.
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static class Submit
		{
			public static string GameKey { get; private set; }
			public static string SecretKey { get; private set; }

			public static void SetupKeys(string gameKey, string secretKey)
			{
				GameKey = gameKey;
				SecretKey = secretKey;
			}
		}
	}

	public static void Log(object message)
	{
		Debug.Log("GA: " + message);
	}
}
