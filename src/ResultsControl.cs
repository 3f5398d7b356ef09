/*
 * Reads and stores a player's level results on the server and draws the end-of-level results box.
 * HandleGetUserResults sets bestScore from the first field of the reply. HandleSetResults sends
 * score, time and level and does not read the reply. ShowResults turns the box on after four
 * seconds; from then on, each OnGUI draws score, time and goal from the GameManager on the same
 * object, with a button back to the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class ResultsControl : MonoBehaviour
{
	//Best score stored on the server for this level, -1 while unknown
	public int bestScore = -1;

	private bool showResults;

	public IEnumerator HandleGetUserResults(int userId, int levelId)
	{
		WWW getResultsReader = new WWW(GlobalControl.getUserResultsURL +"?user_id="+ userId +"&level_id="+ levelId);
		yield return getResultsReader;
		// The reply is "score|time", or "error" when nothing is stored.
		if (getResultsReader.error == null && getResultsReader.text != "error")
			bestScore = int.Parse(getResultsReader.text.Split('|')[0]);
	}

	public IEnumerator HandleSetResults(int userId, int score, float time, int levelId)
	{
		WWW setResultsReader = new WWW(GlobalControl.setResultsURL +"?user_id="+ userId +"&score="+ score
			+"&time="+ time.ToString(CultureInfo.InvariantCulture) +"&level_id="+ levelId);
		yield return setResultsReader;
	}

	//Show the results once the ending message has been read
	public IEnumerator ShowResults()
	{
		yield return new WaitForSeconds(4);
		showResults = true;
	}

	void OnGUI()
	{
		if (showResults)
		{
			GameManager gameManager = GetComponent<GameManager>();
			GUI.Box(new Rect(Screen.width/2 - 250, 150, 500, 400), "Results");
			GUI.Label(new Rect(Screen.width/2 - 220, 210, 440, 40), "Score: "+ gameManager.score);
			GUI.Label(new Rect(Screen.width/2 - 220, 260, 440, 40), "Time: "+ Mathf.Round(gameManager.time) +" s");
			if (bestScore != -1)
				GUI.Label(new Rect(Screen.width/2 - 220, 310, 440, 40), "Best score: "+ bestScore);
			if (gameManager.goalComplete)
				GUI.Label(new Rect(Screen.width/2 - 220, 360, 440, 40), "Goal reached");
			else
				GUI.Label(new Rect(Screen.width/2 - 220, 360, 440, 40), "Goal not reached: "+ GlobalControl.levelGoalScore +" points needed");

			if (GUI.Button(new Rect(Screen.width/2 - 90, 470, 180, 60), "Main Menu"))
			{
				// Level id 0 marks the main menu before the menu scene replaces this one.
				GlobalControl.globalLevelId = 0;
				Application.LoadLevel("MainMenuScene");
			}
		}
	}
}
