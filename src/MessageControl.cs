/*
 * Draws a message in a speech-bubble texture near the right screen edge and fades it in or out.
 * SetMessage picks the text and bubble size; ShowMessage and HideMessage run GUIFade, which
 * changes guiAlpha, the opacity OnGUI applies each frame.
 */
using UnityEngine;
using System.Collections;

public class MessageControl : MonoBehaviour
{
	public Texture2D		bubbleBigFrame;
	public Texture2D		bubbleMediumFrame;
	public Texture2D		bubbleSmallFrame;
	public GUISkin			messageSkin;
	public int				bubbleSize;	// 0->small // 1->large // 2->medium
	public string 			message;

	private float 			guiAlpha;
	private bool 			isActive;
	private bool 			available;

	
	public MessageControl()
	{
		available = true;
	}

	public void OnGUI()
	{
		Color colorOpacity = GUI.color;
		colorOpacity.a = guiAlpha;
		GUI.color = colorOpacity;
		GUI.skin = messageSkin;

		BeginBox();
		GUILayout.Label(message);
		EndBox();

	}

	public IEnumerator GUIFade(float start, float end, float length) // fade the gui transparency from starting value to ending value
	{
		available = false;
		// Steps by scaled deltaTime, so the fade halts while Time.timeScale is zero; at 60 fps
		// with length 0.5, i grows about 0.033 per frame. The loop can stop short of 1, hence the
		// final assignment of end.
		for(float i = 0; i <= 1; i += Time.deltaTime * (1.0f/length))
		{
			guiAlpha = Mathf.Lerp(start, end, i);
			yield return null;
		}
		guiAlpha = end;
		available = true;
	}

	public void BeginBox() // begin drawing gui in the background
	{
		// Sizes other than 1 or 2 fall to the small frame; on a 1080-pixel-high screen the top is
		// 540 for small, 432 for large and 480 for medium.
		switch(bubbleSize)
		{
		default:
			GUILayout.BeginArea(new Rect(Screen.width-360, Screen.height/2, bubbleSmallFrame.width, bubbleSmallFrame.height),bubbleSmallFrame);
			break;
		case 1:
			GUILayout.BeginArea(new Rect(Screen.width-360, Screen.height/2.5f, bubbleBigFrame.width, bubbleBigFrame.height),bubbleBigFrame);
			break;
		case 2:
			GUILayout.BeginArea(new Rect(Screen.width-360, Screen.height/2.25f, bubbleMediumFrame.width, bubbleMediumFrame.height),bubbleMediumFrame);
			break;
		}
	}

	public void EndBox() // stop drawing gui in the background
	{
		GUILayout.EndArea();
	}

	public void SetMessage(string text, int size) // 0->small // 1->large // 2->medium
	{
		message = text;
		bubbleSize = size;
	}

	public void ShowMessage()
	{
		isActive = true;
		StartCoroutine(GUIFade(0, 1, 0.5F));
	}

	public void HideMessage()
	{
		// Only an active message fades out, so repeated hides don't restart the fade from full
		// opacity.
		if (isActive)
		{
			isActive = false;
			StartCoroutine(GUIFade(1, 0, 0.5F));
		}
	}
}
