using UnityEngine;
using System;
using System.Collections;

public class MenuManager : MonoBehaviour
{
	public AudioClip	audioClick;
	public GUISkin		menuSkin;
	public Texture2D darkTexture;
	public Texture2D divider;
	public int 			scoreLevel1;
	public int 			scoreLevel2;
	public int 			scoreLevel3;
	
	private float 		savedTimeScale;
	public Page			currentPage;
	
	
	void Start()
	{
		Time.timeScale = 1F;
		currentPage = Page.Main;
		if (GlobalControl.globalUserId != -1)
			StartCoroutine(HandleGetUserResults(GlobalControl.globalUserId, 1));
	}
	
	void Update()
	{
		if (Input.GetKeyDown("escape"))
		{	// If an online ranking list was open, reset it.
			// Escape always returns to the main page, whichever page was open.
			this.GetComponent<LeaderboardControl>().ResetRanking();
			currentPage = Page.Main;
		}
	}
	
	void OnGUI()
	{
		GUI.depth = 1;
		float guiAlpha = 0.1F;
		Color colorOpacity = GUI.color;
		colorOpacity.a = guiAlpha;
		GUI.color = colorOpacity;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), darkTexture); // Make the background dark
		
		// GUI.color carries over to every later control, so alpha goes back to 1 after the faint
		// (0.1) dark overlay.
		guiAlpha = 1;
		colorOpacity = GUI.color;
		colorOpacity.a = guiAlpha;
		GUI.color = colorOpacity;
		GUI.skin = menuSkin;
		
		DisplayTitle();
		DisplayMenu();
		
		switch ( currentPage )
		{
		case Page.Options:
			this.GetComponent<OptionsControl>().DisplayOptions();
			break;
			
		case Page.Leaderboard:
			// OnGUI runs several times per frame, so the flag is cleared before the coroutine
			// starts; otherwise the ranking would be requested more than once.
			if (this.GetComponent<LeaderboardControl>().rankingUpdate)
			{
				this.GetComponent<LeaderboardControl>().rankingUpdate = false;
				StartCoroutine(this.GetComponent<LeaderboardControl>().HandleGetRanking());	// Start online score request
			}
			this.GetComponent<LeaderboardControl>().DisplayLeaderboard();
			break;
			
		case Page.LevelSelection:
			DisplayLevelSelection();
			break;
		}
	}
	
	public void DisplayTitle()
	{
		GUI.Label(new Rect(30, 80, 775, 115), "VIRTUAL PC");
	}
	
	public void DisplayMenu()
	{
		// && binds tighter than ||, so the buttons are disabled when the page is neither Main nor
		// LevelSelection, or while user info is still being requested.
		if (currentPage != Page.Main && currentPage != Page.LevelSelection || !this.GetComponent<UserControl>().avaliable) // Disable menu button while requesting user info
			GUI.enabled = false;
		
		if (GUI.Button(new Rect(30, Screen.height - 360, 185, 70), "New Game"))
		{
			audio.PlayOneShot(audioClick, 0.5F);
			if ( currentPage == Page.LevelSelection ) 
	        {
				currentPage = Page.Main;
	        }
			else if (GlobalControl.globalUserId != -1) // If there is a user logged, start asking which level he wants to play
				currentPage = Page.LevelSelection;
			else 
			{
				GlobalControl.globalLevelId = 1; // Ignore level selection if user is not logged
				Application.LoadLevel("Level1Scene");
			}
		}
		
		if ( GUI.Button(new Rect(30, Screen.height - 290, 225, 70), "Leaderboard") )
		{
			audio.PlayOneShot(audioClick, 0.5F);
			this.GetComponent<LeaderboardControl>().rankingUpdate = true; // Update ranking just once
			currentPage = Page.Leaderboard;
		}
		
		if ( GUI.Button(new Rect(30, Screen.height - 220, 140, 70), "Options") )
		{
			audio.PlayOneShot(audioClick, 0.5F);
			currentPage = Page.Options;
		}
		
		if ( GUI.Button( new Rect(30, Screen.height - 150, 75, 70), "Quit" ) )
		{
			audio.PlayOneShot(audioClick, 0.5F);
	        Application.Quit();
		}
		
		GUI.enabled = true;
	}
	
	// Displays the levels the player is able to play (he must have completed the last level score)
	public void DisplayLevelSelection()
	{
		if (!this.GetComponent<UserControl>().avaliable) // Disable menu button while requesting user info
			GUI.enabled = false;
		
		GUIStyle buttonStyle = GUI.skin.GetStyle("Button");
		int normalFontSize = buttonStyle.fontSize;
		// This changes the skin's shared Button style, so the original size must be restored
		// before returning.
		buttonStyle.fontSize -= 15;
		
		GUI.Box(new Rect(310, Screen.height - 390, divider.width +10, divider.height), divider); // Divider
		
		if (GUI.Button(new Rect(330, Screen.height - 375, 140, 45), "First level"))
		{
			GlobalControl.globalLevelId = 1;
			audio.PlayOneShot(audioClick, 0.5F);
			Application.LoadLevel("Level1Scene");
		}
		
		// GUI.enabled is never set back to true between buttons, so a locked second level also
		// locks the third.
		if (scoreLevel1 < GlobalControl.levelGoalScore)
			GUI.enabled = false;			// If haven't finished level1, block level2 button
		
		if ( GUI.Button(new Rect(330, Screen.height - 315, 175, 45), "Second level") )
		{
			GlobalControl.globalLevelId = 2;
			audio.PlayOneShot(audioClick, 0.5F);
			Application.LoadLevel("Level2Scene");
		}
		
		if (scoreLevel2 < GlobalControl.levelGoalScore)
			GUI.enabled = false;			// If haven't finished level2, block level3 button
		
		if ( GUI.Button(new Rect(330, Screen.height - 255, 175, 45), "Third level") )
		{
			GlobalControl.globalLevelId = 3;
			audio.PlayOneShot(audioClick, 0.5F);
			Application.LoadLevel("Level3Scene");
		}
		
		
		
		buttonStyle.fontSize = normalFontSize;
		GUI.enabled = true;
	}
	
	
	
	public IEnumerator HandleGetUserResults(int userId, int levelId)
	{
		string getPersonalResults_URL = GlobalControl.getUserResultsURL +"?user_id="+ userId +"&level_id="+ levelId;
		// Send the URL to the site and create a download object to get the result.
		WWW getPersonalResultsReader = new WWW(getPersonalResults_URL);
		yield return getPersonalResultsReader; // the WWW object will run asynchronously, so wait to check the results
		// A reply body of "error" counts as a failure, just like a transport error.
		if (getPersonalResultsReader.error == null && getPersonalResultsReader.text != "error")
		{
			// Get user score
			string[] userResults = getPersonalResultsReader.text.Split('|');
			// Only levels 1 and 2 are stored. A level 1 result starts the request for level 2, so
			// one call fetches both in sequence.
			if (levelId == 1)
			{
				// Only the first '|' field is used, and int.Parse throws if it is not a number.
				scoreLevel1 = int.Parse(userResults[0]);
				StartCoroutine(HandleGetUserResults(userId, levelId+1));
			}
			else if (levelId == 2)
			{
				scoreLevel2 = int.Parse(userResults[0]);
			}
		}
	}
}
