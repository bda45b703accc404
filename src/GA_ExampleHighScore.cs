using UnityEngine;

public class GA_ExampleHighScore : MonoBehaviour
{
	const string KEY_HIGHSCORE = "GA_ExampleHighScore";

	// Seconds the ball has been kept up; the count stops when the game is over.
	private static float _score = 0f;
	private static bool _gameOver = false;

	void Start()
	{
		_score = 0f;
		_gameOver = false;
	}

	void Update()
	{
		if(!_gameOver)
			_score += Time.deltaTime;
	}

	/// <summary>
	/// Ends the game: stops the count, keeps the best score in PlayerPrefs and logs where the ball
	/// fell.
	/// </summary>
	public static void GameOver(Vector3 position)
	{
		_gameOver = true;
		float highScore = Mathf.Max(_score, PlayerPrefs.GetFloat(KEY_HIGHSCORE));
		PlayerPrefs.SetFloat(KEY_HIGHSCORE, highScore);
		PlayerPrefs.Save();

		GA.Log(string.Format("Game over at {0}: score {1:0.0} s, high score {2:0.0} s", position, _score, highScore));
	}
}
