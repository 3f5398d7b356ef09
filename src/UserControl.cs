using UnityEngine;
using System.Collections;

public class UserControl : MonoBehaviour
{
	public GUISkin userPanelSkin;

	//False while a request runs, the menu buttons are then disabled
	public bool avaliable = true;

	private string inputUsername = "";

	void OnGUI()
	{
		GUI.skin = userPanelSkin;
		GUILayout.BeginArea(new Rect(Screen.width -220 -30, 30, 220, 176));
		if (GlobalControl.globalUserId != -1)
		{
			GUI.Label(new Rect(7, 5, 70, 40), "Logged");
			GUI.Label(new Rect(100, 5, 150, 40), GlobalControl.globalUsername);
		}
		else
		{
			inputUsername = GUI.TextField(new Rect(7, 5, 206, 40), inputUsername);
			if (!avaliable)
				GUI.enabled = false;
			if (GUI.Button(new Rect(7, 55, 120, 40), "Log in"))
				StartCoroutine(HandleLogin(inputUsername));
			GUI.enabled = true;
		}
		GUILayout.EndArea();
	}

	//The server answers the user's id, or "error"
	public IEnumerator HandleLogin(string username)
	{
		avaliable = false;
		WWW loginReader = new WWW(GlobalControl.loginURL +"?username="+ WWW.EscapeURL(username));
		yield return loginReader;
		int userId;
		if (loginReader.error == null && int.TryParse(loginReader.text, out userId))
		{
			GlobalControl.globalUserId = userId;
			GlobalControl.globalUsername = username;
			// The level selection needs the stored scores.
			StartCoroutine(GetComponent<MenuManager>().HandleGetUserResults(userId, 1));
		}
		avaliable = true;
	}
}
