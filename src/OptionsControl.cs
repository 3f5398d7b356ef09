/*
 * Draws a centred options window with Audio, Graphics and System tabs, used by both the main menu
 * and the pause menu. The owning menu calls DisplayOptions from its OnGUI; it opens the area,
 * draws the tab chosen by the persistent toolbarInt, and EndBox adds the Ok button that closes the
 * window. A GlobalControl.globalLevelId of 0 marks the main-menu context, where the server IP can
 * be edited and applied and click sounds play.
 */
using UnityEngine;

public class OptionsControl : MonoBehaviour 
{
	public AudioClip	audioClick;
	public GUISkin		optionsSkin;
	public Texture2D   optionsFrame;
	public Texture[] starFrames;
	
	private int 		toolbarInt;
	private string[] 	toolbarStrings;
	private string	 	inputServerIp;
	
	
	public OptionsControl()
	{
		toolbarStrings = new string[] {"Audio", "Graphics", "System"};
	}
	
	public void Start()
	{
		inputServerIp = GlobalControl.globalServerIp; // To prevent change of server IP while connected
	}
	
	public void BeginBox(int width, int height, Texture2D frame)
	{
		// Integer division centres the frame; a 1920x1080 screen and a 600x400 frame give an area
		// at (660, 340).
		GUILayout.BeginArea(new Rect((Screen.width - width)/2, (Screen.height - height)/2, width, height), frame);
	}
	
	public void EndBox(int width, int height)
	{
		// Coordinates here are relative to the area, so the 30x36 button sits centred on the
		// frame's bottom edge.
		if (GUI.Button(new Rect(width/2 - 15, height -36, 30, 36), "Ok"))
		{
			// Only in the main menu is the edited IP passed to GlobalControl.AjustServerIp; inside
			// a level the pause menu's page is reset instead.
			if (GlobalControl.globalLevelId == 0)
			{
				audio.PlayOneShot(audioClick, 0.5F);
				GlobalControl.AjustServerIp(inputServerIp);
				this.GetComponent<MenuManager>().currentPage = Page.Main;
			}
			else
				this.GetComponent<PauseControl>().currentPage = Page.Main;
		}
		GUILayout.EndArea();
	}
	
	public void DisplayOptions()
	{
		GUI.skin = optionsSkin;
		BeginBox(optionsFrame.width, optionsFrame.height, optionsFrame);
		
		toolbarInt = GUILayout.Toolbar (toolbarInt, toolbarStrings);
		switch (toolbarInt)
		{
		case 0:
			DisplayAudioTab();
			break;
		case 1:
			DisplayGraphicsTab();
			break;
		case 2:
			DisplaySystemTab();
			break;
		}
		
		EndBox(optionsFrame.width, optionsFrame.height);
	}
	
	public void DisplaySystemTab()
	{
		// GetStyle returns the skin's own Label style, so the alignment and margin changes here
		// stay on the skin; only fontSize is put back.
		GUIStyle labelStyle = GUI.skin.GetStyle("Label");
		labelStyle.alignment = TextAnchor.UpperLeft;
		labelStyle.margin = new RectOffset(22, 33, 33 , 44);
		
		if (GlobalControl.globalLevelId == 0)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label( "Current Server IP:" );
			inputServerIp = GUI.TextField(new Rect(22, 125, 115, 30), inputServerIp);
			GUILayout.EndHorizontal();
		}
		
		GUILayout.Label( "System Information:");
		labelStyle.alignment = TextAnchor.UpperCenter;
		int normalFontSize = labelStyle.fontSize;
		labelStyle.fontSize -= 5;
		GUILayout.Label("Unity player version: "+ Application.unityVersion
						+ "\nGraphic Card: "+ SystemInfo.graphicsDeviceName +" ("+ SystemInfo.graphicsMemorySize +"MB), "+ SystemInfo.graphicsDeviceVersion
						+"\nOperating System: "+ SystemInfo.operatingSystem );
		labelStyle.fontSize = normalFontSize;
		
	}
	
	public void DisplayGraphicsTab()
	{
		GUIStyle labelStyle = GUI.skin.GetStyle("Label");
		labelStyle.alignment = TextAnchor.UpperLeft;
		labelStyle.margin = new RectOffset(22, 33, 33 , 44);
		
		GUILayout.Label( "Increase or Decrease to improve or reduce game display settings:" );
		
		GUILayout.BeginHorizontal();
		// Bounds 0 and 5 keep these buttons within that range; at a bound a disabled copy is drawn
		// so the row layout stays the same.
		if ( QualitySettings.GetQualityLevel() > 0 )
		{
			if ( GUILayout.Button( "Decrease" ) )
			{
				if (GlobalControl.globalLevelId == 0)
					audio.PlayOneShot(audioClick, 0.5F);
				QualitySettings.DecreaseLevel();
			}
		}
		else
		{
			GUI.enabled = false;
			GUILayout.Button( "Decrease" );
			GUI.enabled = true;
		}
		
		if ( QualitySettings.GetQualityLevel() < 5 )
		{
			if ( GUILayout.Button( "Increase" ) )
			{
				if (GlobalControl.globalLevelId == 0)
					audio.PlayOneShot(audioClick, 0.5F);
				QualitySettings.IncreaseLevel();
			}
		}
		else
		{
			GUI.enabled = false;
			GUILayout.Button( "Increase" );
			GUI.enabled = true;
		}
		GUILayout.EndHorizontal();
		
		labelStyle.alignment = TextAnchor.UpperCenter;
		// starFrames is indexed by the current quality level, so it needs an entry for every level
		// that can be reached.
		GUILayout.Box( starFrames[QualitySettings.GetQualityLevel()] ) ;
	}
	
	public void DisplayAudioTab()
	{
		
		GUIStyle labelStyle = GUI.skin.GetStyle("Label");
		labelStyle.alignment = TextAnchor.UpperLeft;
		labelStyle.margin = new RectOffset(22, 33, 33 , 44);
		
		GUILayout.Label( "Use the horizontal slider to ajust the intensity of sound in game:" );
		labelStyle.alignment = TextAnchor.UpperCenter;
		// The 0 to 1 slider value is shown as a rounded percent, e.g. 0.456 gives 46%.
		GUILayout.Label("Volume: "+ Mathf.Round(AudioListener.volume*100) +"%");
		AudioListener.volume = GUILayout.HorizontalSlider(AudioListener.volume, 0, 1);
	}
}
