/*
 * Fetches the ranking from the server and draws it. HandleGetRanking, run as a coroutine, either
 * fills the rows or marks the request as failed. DisplayLeaderboard draws, on each call, the
 * failure message, Loading while neither is set, or the rows. ResetRanking clears both, so the
 * next fetch starts from Loading again.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardControl : MonoBehaviour
{
	//Set to ask the server for the ranking once
	public bool rankingUpdate;

	private string[] rankingRows;
	private bool rankingFailed;

	//The server answers a line "name|score" a user, highest first
	public IEnumerator HandleGetRanking()
	{
		WWW getRankingReader = new WWW(GlobalControl.getRankingURL);
		yield return getRankingReader;
		if (getRankingReader.error == null)
			rankingRows = getRankingReader.text.Split(new char[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		else
			rankingFailed = true;
	}

	public void DisplayLeaderboard()
	{
		GUI.Box(new Rect(310, Screen.height - 390, 500, 360), "Leaderboard");
		GUILayout.BeginArea(new Rect(330, Screen.height - 340, 460, 300));
		if (rankingFailed)
			GUILayout.Label("The ranking is unavailable: the server could not be reached");
		else if (rankingRows == null)
			GUILayout.Label("Loading...");
		else
		{
			// Places count from 1 in the order the server sent the rows.
			for (int place = 0; place < rankingRows.Length; place++)
			{
				string[] row = rankingRows[place].Split('|');
				GUILayout.Label((place + 1) +". "+ row[0] +"   "+ row[1]);
			}
		}
		GUILayout.EndArea();
	}

	public void ResetRanking()
	{
		rankingRows = null;
		rankingFailed = false;
	}
}
