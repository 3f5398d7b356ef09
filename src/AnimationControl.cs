using UnityEngine;
using System.Collections;

public class AnimationControl : MonoBehaviour
{
	public GameObject gameController;

	//The level idles in transition until the model starts the introduction
	void Start()
	{
		gameController.GetComponent<GameManager>().currentState = LevelState.introduction;
	}

	//Welcome the player while the camera flies in
	public IEnumerator Introduction()
	{
		Say("Welcome! I will ask you about the devices around me. Answer each question by clicking the right objects.", 1);
		yield return new WaitForSeconds(3);
		GetComponent<MessageControl>().HideMessage();
		yield return new WaitForSeconds(0.5F);
		gameController.GetComponent<GameManager>().currentState = LevelState.initiated;
	}

	//Ask a question and wait for the answer once it is shown
	public IEnumerator AskQuestion(int index)
	{
		Say(gameController.GetComponent<GameManager>().questionList[index], 2);
		yield return new WaitForSeconds(0.5F);
		gameController.GetComponent<GameManager>().currentState = LevelState.initiated;
	}

	public IEnumerator CorrectAnswer()
	{
		return Answered("Correct, well done!");
	}

	public IEnumerator IncorrectAnswer()
	{
		return Answered("Wrong answer, let's try the next one.");
	}

	//Comment on the answer, then go on to the next question
	IEnumerator Answered(string text)
	{
		Say(text, 0);
		yield return new WaitForSeconds(2);
		GameManager gameManager = gameController.GetComponent<GameManager>();
		gameManager.currentState = LevelState.initiated;
		gameManager.NextQuestion();
	}

	//Give a hint, then repeat the question if it is still awaited
	public IEnumerator Waiting()
	{
		Say("Need a hint? Turn the camera with A and D, raise it with W and S, zoom with the wheel, and click the object that answers.", 1);
		yield return new WaitForSeconds(4);
		GameManager gameManager = gameController.GetComponent<GameManager>();
		if (gameManager.answerActive)
			Say(gameManager.questionList[gameManager.randomOrder[gameManager.questionCount]], 2);
	}

	public IEnumerator Ending()
	{
		if (gameController.GetComponent<GameManager>().goalComplete)
			Say("Congratulations, you reached the goal of this level!", 1);
		else
			Say("That was the last question, but the goal of this level was not reached. Try again!", 1);
		yield return new WaitForSeconds(4);
		GetComponent<MessageControl>().HideMessage();
	}

	//Show a message in the speech bubble: 0->small // 1->large // 2->medium
	void Say(string text, int size)
	{
		MessageControl messageControl = GetComponent<MessageControl>();
		messageControl.SetMessage(text, size);
		messageControl.ShowMessage();
	}
}
