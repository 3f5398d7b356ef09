/*
 * Pauses a running level on Escape and draws the pause menu with a user panel. Paused state is
 * simply Time.timeScale being 0: PauseGame saves the old scale and zeroes it, UnPauseGame restores
 * it, and OnGUI draws only while the scale is zero. currentPage tracks None, Main or Options, and
 * Options hands drawing to OptionsControl.
 */
using UnityEngine;

public class PauseControl : MonoBehaviour
{
	public GUISkin			menuSkin;
	public Texture2D   darkTexture;
	public GUISkin userPanelSkin;
	public Texture2D divider;
	private float 			savedTimeScale;
	
	public Page				currentPage;
	
	
	void Start()
	{
		Time.timeScale = 1F;
		currentPage = Page.None;
	}
	
	void LateUpdate()
	{
		if (Input.GetKeyDown("escape"))
		{
			// Escape steps back one level: None pauses, Main resumes, Options returns to Main.
			switch ( currentPage )
			{
			case Page.None:
				PauseGame();
				break;
				
			case Page.Main:
				UnPauseGame();
				break;
				
			case Page.Options:
				currentPage = Page.Main;
				break;
			}
		}
	}
	
	void OnGUI()
	{
		if (IsGamePaused())
		{
			GUI.depth = 0;
			float guiAlpha = 0.85F;
			Color colorOpacity = GUI.color;
			colorOpacity.a = guiAlpha;
			GUI.color = colorOpacity;
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), darkTexture); // Make the background dark
			
			guiAlpha = 1;
			colorOpacity = GUI.color;
			colorOpacity.a = guiAlpha;
			GUI.color = colorOpacity;
			GUI.skin = menuSkin;
			
			DisplayTitle();
			DisplayMenu();
			
			if (currentPage == Page.Options)
				this.GetComponent<OptionsControl>().DisplayOptions();
			
			GUI.skin = userPanelSkin;
			GUIStyle labelStyle = GUI.skin.GetStyle("Label");
			labelStyle.fontSize = 30;
			
			GUILayout.BeginArea(new Rect(Screen.width -220 -30, 30, 220, 176));
			if (GlobalControl.globalUserId != -1)
			{
				GUI.Label(new Rect(7, 5, 70, 40), "Logged");
				GUILayout.Box( divider ) ;
				GUI.Label(new Rect(100, 5, 150, 40), GlobalControl.globalUsername);
			}
			else
			{
				GUILayout.Box( divider ) ;
				GUI.Label(new Rect(100, 5, 150, 40), "Not logged in");
			}
			GUILayout.EndArea();
			
		}
	}
	
	public void DisplayTitle()
	{
		GUI.Label(new Rect(30, 80, 775, 115), "GAME PAUSED");
	}
	
	public void DisplayMenu()
	{
		if (currentPage == Page.Options)
			GUI.enabled = false;
		
		if ( GUI.Button(new Rect(30, Screen.height - 360, 160, 70), "Continue") )
		{
			UnPauseGame();
		}
		
		if ( GUI.Button(new Rect(30, Screen.height - 290, 240, 70), "Restart Level") )
		{
			// Time.timeScale is global and survives a scene load, so the scale is restored before
			// the current scene is reloaded by name.
			UnPauseGame();
			Application.LoadLevel(Application.loadedLevelName);
		}
		
		if ( GUI.Button(new Rect(30, Screen.height - 220, 140, 70), "Options") )
		{
			currentPage = Page.Options;
		}
		
		if ( GUI.Button( new Rect(30, Screen.height - 150, 75, 70), "Quit" ) )
		{
			// Level id 0 tells OptionsControl it is in the main menu; timeScale and
			// AudioListener.pause are global, so they are reset before leaving.
			GlobalControl.globalLevelId = 0;
			Time.timeScale = savedTimeScale; // resume game
			AudioListener.pause = false;
	        Application.LoadLevel("MainMenuScene");
		}
		
		GUI.enabled = true;
	}
	
	public void PauseGame()
	{
		// Saves the current scale so UnPauseGame restores it rather than assuming 1.
		savedTimeScale = Time.timeScale;
		AudioListener.pause = true;
		Time.timeScale = 0;
		currentPage = Page.Main;
	}
	
	public void UnPauseGame()
	{
		AudioListener.pause = false;
		Time.timeScale = savedTimeScale; // resume game
		currentPage = Page.None;
	}
	
	public bool IsGamePaused()
	{
		return (Time.timeScale == 0);
	}
}
