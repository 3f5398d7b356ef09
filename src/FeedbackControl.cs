/*
 * Brightens this object's materials while the mouse is over it during an active answer, and keeps
 * the highlight after a click. Start saves the original colors, the mouse handlers record
 * GameManager's questionCount, and Update restores the colors once that count changes.
 */
using UnityEngine;

[System.Serializable]
public class FeedbackControl : MonoBehaviour 
{
	public GameObject gameController;

	private int questionNumber = 0;

	private Color[] initialColors;
	
	bool selected = false;

	// Use this for initialization
	void Start () 
	{
		// Indexes match renderer.materials, so both highlight methods rely on the material count
		// staying the same after Start.
		initialColors = new Color[gameObject.renderer.materials.Length];

		for (int colorNo = 0; colorNo < gameObject.renderer.materials.Length; colorNo++) 
		{
			initialColors[colorNo] = gameObject.renderer.materials[colorNo].color;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// questionNumber only changes in the mouse handlers, so colors are restored each frame
		// until the next hover records the new count.
		if(questionNumber != gameController.GetComponent<GameManager>().questionCount)
		{
			selected = false;
			RemoveHighlight();
		}
	}

	void OnMouseDown()
	{
		if(gameController.GetComponent<GameManager>().answerActive &&
		   gameController.GetComponent<PauseControl>().currentPage == Page.None)
		{
			UpdateQuestion();
			selected = true;
		}
	}

	void OnMouseOver() 
	{
		if(gameController.GetComponent<GameManager>().answerActive &&
		   gameController.GetComponent<PauseControl>().currentPage == Page.None)
		{
			UpdateQuestion();
			if(selected == false)
				System.Console.WriteLine("hi!!!");
			AddHighlight();
		}
	}

	void OnMouseExit() 
	{
		if(gameController.GetComponent<GameManager>().answerActive)
		{
			UpdateQuestion();
			if(selected == false)
				RemoveHighlight();
		}
	}

	void UpdateQuestion()
	{
		questionNumber = gameController.GetComponent<GameManager>().questionCount;
	}

	void AddHighlight()
	{
		for (int colorNo = 0; colorNo < initialColors.Length; colorNo++) 
		{
			// Each channel rises 0.3 from the saved color, so r 0.5 becomes 0.8 on every hover
			// rather than adding up.
			float red = initialColors[colorNo].r + 0.3f;
			float blue = initialColors[colorNo].b + 0.3f;
			float green = initialColors[colorNo].g + 0.3f;

			gameObject.renderer.materials[colorNo].color = new Color (red, green, blue);
		}
	}

	void RemoveHighlight()
	{
		for (int colorNo = 0; colorNo < initialColors.Length; colorNo++) 
		{
			gameObject.renderer.materials[colorNo].color = initialColors[colorNo];
		}
	}
}
