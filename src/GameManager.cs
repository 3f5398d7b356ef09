using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour 
{
	//Object variables
	public GameObject cameraController;
	public GameObject modelController;

	//Clock sound variable
	public AudioClip audioClock;

	//Text file variable
	public TextAsset textFile;

	//Question variables
	public int totalQuestions = 25;
	/// <summary>
	/// Sized for 25 lines. ProcessTextFile writes one entry per file line, and totalQuestions must
	/// not exceed this size.
	/// </summary>
	public int[] questionTypeList = new int[25];
	public string[] questionList = new string[25];
	public UnityScript.Lang.Array[] answerList = new UnityScript.Lang.Array[25];
	public int[] randomOrder = new int[25];
	public int questionCount = 0;
	
	//Game variables
	public int score = 0;
	public float time = 0.0f;
	public float progress = 0.0f;
	public int answerScore = 10;
	/// <summary>
	/// Only the first levelQuestions entries of the shuffled order are asked, each worth
	/// answerScore, so 10 × 10 gives at most 100.
	/// </summary>
	public int levelQuestions = 10;

	//State machine variable
	public LevelState currentState;

	//Variables that handle game status
	public bool newQuestion = true;
	public bool tutorialActive = true;
	public bool answerActive = false;
	public bool goalComplete = false;

	//Object selection variables
	public bool hidedObjects = false;
	UnityScript.Lang.Array userAnswerList = new UnityScript.Lang.Array();

	//Control variable for last user activity
	float timeControl = 0.0f;

	//Read level file, generate question order and set the state machine to transition
	void Awake()
	{
		// Time.timeScale survives scene loads, so it is reset before this level runs.
		Time.timeScale = 1;

		//Parse text file and generate random order of questions
		ProcessTextFile ();
		GenerateOrder ();

		// The switch in Update idles in transition until another component changes currentState.
		currentState = LevelState.transition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Add up to time variable
		if (answerActive)
			time += Time.deltaTime;

		//If the user is inactive for 15 second ask for help
		if ((time - timeControl) > 15.0f) 
		{
			// time grows only while the clock runs, and timeControl resets on each counted click.
			// Waiting therefore fires after 15 seconds of clock time with no counted click, and
			// then the window restarts.
			StartCoroutine(modelController.GetComponent<AnimationControl>().Waiting());
			timeControl = time;
		}
			
		switch (currentState) 
		{
		// The state leaves introduction in the same frame, so both coroutines start only once.
		case LevelState.introduction:

			//Move Camera and animate the model for the introduction of the level
			StartCoroutine (cameraController.GetComponent<CameraControl>().InitiateMove());
			StartCoroutine (modelController.GetComponent<AnimationControl>().Introduction());
			currentState = LevelState.transition;
			break;

		case LevelState.initiated:

			//If there are new questions initiate animation
			if (newQuestion)
			{
				// Cleared first so that AskQuestion starts only once per question.
				newQuestion = false;
				StartCoroutine(modelController.GetComponent<AnimationControl>().AskQuestion(randomOrder[questionCount]));
				currentState = LevelState.transition;
			}
			else
			{
				// hideSceneObjects sets hidedObjects, so this hides objects once per type-3
				// question.
				if(questionTypeList[randomOrder[questionCount]] == 3 && !hidedObjects)
					hideSceneObjects ();	

				//Check that the level is running and that the game is not paused and that no deatail are display
				if (GetComponent<PauseControl>().currentPage == Page.None && !GetComponent<InformationControl>().displayPage)
				{
					//Start Clock
					if (answerActive == false)
						StartClock ();
					
					//If the desired answer is clicked start corresponding action
					if (Input.GetMouseButtonDown(0)) 
					{
						// Question types other than 1 to 3 ignore clicks.
						switch (questionTypeList[randomOrder[questionCount]]) 
						{
						case 1:
							CheckAnswerT1 ();
							break;
						case 2:
							CheckAnswerT2 ();
							break;
						case 3:
							CheckAnswerT3 ();
							// This runs after any click, even one that hit nothing. While the
							// question is still open, the next frame hides the objects again.
							showSceneObjects();
							break;
						}
					}
				}
			}
			break;

		case LevelState.ended:

			//Animate ending
			StartCoroutine(modelController.GetComponent<AnimationControl>().Ending());

			//Check user if is in the database and get max score
			int userId = GlobalControl.globalUserId;

			// -1 marks no known user. Results are then shown but not stored.
			if(userId != -1)
			{
				StartCoroutine(GetComponent<ResultsControl>().HandleGetUserResults(userId, GlobalControl.globalLevelId));
				StartCoroutine(GetComponent<ResultsControl>().HandleSetResults(userId, score, time, GlobalControl.globalLevelId));
			}

			//Display end results
			StartCoroutine(GetComponent<ResultsControl>().ShowResults());

			currentState = LevelState.transition;
			break;

		case LevelState.transition:
			break;
		}
	}

	//Adds to the user score
	void IncressScore() 
	{
		score += answerScore;
	}

	//Adds to the user progress
	void IncressProgress() 
	{
		// This is double division, so 10 questions add 0.1 each, and a levelQuestions of 0 yields
		// infinity rather than an exception.
		progress += (float)(1.0 / levelQuestions);
	}

	//Starts the clock on the background
	public void StartClock()
	{
		answerActive = true;
		audio.clip = audioClock;
		audio.Play();
	}

	//Stops the clock on the background
	public void StopClock()
	{
		answerActive = false;
		audio.Stop();
	}

	//Checks the answer of the selected question
	public void CheckAnswerT1()
	{
		//Check what object was clicked, returns null if none was clicked
		string userAnswer = CheckCollider();

		//Check that the user answer is not null or "untagged"
		if(!string.IsNullOrEmpty(userAnswer) && userAnswer != "Untagged")
		{
			//Stops controlling the last activity of the user and stop the clock
			timeControl = time;
			// Only a click on a tagged object counts. Progress grows whether the answer is right
			// or wrong.
			StopClock();

			//If the answer is correct the question type will be animated
			if(CheckTag(userAnswer))
			{
				StartCoroutine(modelController.GetComponent<AnimationControl>().CorrectAnswer());
				currentState = LevelState.transition;
				IncressScore();
			}
			else
			{
				StartCoroutine(modelController.GetComponent<AnimationControl>().IncorrectAnswer());
				currentState = LevelState.transition;
			}

			//Add up to the user progress
			IncressProgress();
		}
	}
	
	//Checks the answer of the selected question
	public void CheckAnswerT2()
	{
		//Check what object was clicked, returns null if none was clicked
		string userAnswer = CheckCollider();
		
		//Check that the user answer is not null or "untagged"
		if(!string.IsNullOrEmpty(userAnswer) && userAnswer != "Untagged" && CheckRepeat(userAnswer) == false)
		{
			//Stops controlling the last activity of the user and stop the clock
			timeControl = time;

			//If the current object selected is part of the correct answer add it to the user answer
			if(CheckTag(userAnswer))
			{				
				// Correct picks accumulate while the clock keeps running, and repeated picks never
				// reach here. The question ends only when the pick count matches the answer count.
				userAnswerList.Push(userAnswer);
				
				//Once all the neccesary objects are selected, the type of question will be animated
				if(userAnswerList.length == answerList[randomOrder[questionCount]].length)
				{
					StopClock();
					StartCoroutine(modelController.GetComponent<AnimationControl>().CorrectAnswer());
					currentState = LevelState.transition;
					IncressScore();

					//Clear current user answer
					userAnswerList = new UnityScript.Lang.Array();

					//Add up to the user progress
					IncressProgress();
				}
			}
			//If the answer is incorrect clear current answer
			else
			{
				// One wrong pick ends the question and discards the partial answer, so nothing
				// carries into the next question.
				StopClock();
				StartCoroutine(modelController.GetComponent<AnimationControl>().IncorrectAnswer());
				currentState = LevelState.transition;

				//Clear current user answer
				userAnswerList = new UnityScript.Lang.Array();
				
				//Add up to the user progress
				IncressProgress();
			}
		}
	}
	
	//Checks the answer of the selected question
	public void CheckAnswerT3()
	{
		// The answer entry is turned into a string and split on '%'. Piece 0 feeds CheckTagType3,
		// and pieces 1 to 3 are read by hideSceneObjects.
		string answerString = answerList [randomOrder [questionCount]].toString ();
		string[] answerArray = answerString.Split ('%');
		string correctAnswer = answerArray [0];

		//Check what object was clicked, returns null if none was clicked
		string userAnswer = CheckCollider();

		//Check that the user answer is not null or "untagged"
		if(!string.IsNullOrEmpty(userAnswer) && userAnswer != "Untagged")
		{
			//Stops controlling the last activity of the user and stop the clock
			timeControl = time;
			StopClock();

			//If the answer is correct the question type will be animated
			if (questionTypeList [randomOrder [questionCount]] == 3) 
			{
				if (CheckTagType3 (userAnswer, correctAnswer)) 
				{
					StartCoroutine (modelController.GetComponent<AnimationControl> ().CorrectAnswer ());
					currentState = LevelState.transition;
					IncressScore ();
				}
				else 
				{
					StartCoroutine (modelController.GetComponent<AnimationControl> ().IncorrectAnswer ());
					currentState = LevelState.transition;
				}
			}
			else 
			{
				if (CheckTag (userAnswer)) 
				{
					StartCoroutine (modelController.GetComponent<AnimationControl> ().CorrectAnswer ());
					currentState = LevelState.transition;
					IncressScore ();
				}
				else 
				{
					StartCoroutine (modelController.GetComponent<AnimationControl> ().IncorrectAnswer ());
					currentState = LevelState.transition;
				}
			}

			//Add up to the user progress
			IncressProgress();
		}
	}
	
	//Change from one question to another
	public void NextQuestion()
	{
		// The level ends once levelQuestions have been asked, and goalComplete compares score with
		// GlobalControl.levelGoalScore.
		questionCount++;
		if(questionCount >= levelQuestions)
		{
			if(score >= GlobalControl.levelGoalScore)
				goalComplete = true;
			else
				goalComplete = false;

			currentState = LevelState.ended;
		}
		newQuestion = true;
	}
	
	//Check what object was clicked, returns null if none was clicked
	public string CheckCollider()
	{
		Ray ray;
		RaycastHit hit;
		
		string objectAnswer = null;
		// Nothing beyond 20 units is hit, and a miss returns null.
		float rayDistance = 20;
		
		//returns ray object going from camera onto the mouse clicked position
		ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		
		//returns true if the ray touched an object and stores the ray object and hit object, rayDistance is limited as maximum distance
		if (Physics.Raycast (ray, out hit, rayDistance))
			objectAnswer = hit.transform.tag;
		
		return objectAnswer;
	}

	//Parse text file
	public void ProcessTextFile()
	{		
		//Split text in lines
		string[] lines = textFile.text.Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		// Line format is type|question&answer#answer, e.g. 2|Pick the input
		// devices&keyboard#mouse. Text after a second | or & is ignored, and a missing | or &
		// throws. Empty lines and \r are skipped, so a trailing newline or Windows line endings
		// leave no empty line and no \r on the last answer.
		int arrayNo = 0;
		
		//For each line
		foreach (string line in lines) 
		{
			//Split question and answer
			string[] parts = line.Split('|');

			//Check question Type
			questionTypeList[arrayNo] = int.Parse(parts[0]);

			//Get question and answer
			string[] divisor = parts[1].Split('&');

			//Get question
			questionList [arrayNo] = divisor [0];
			
			//Get correct answer (can be 1 or more objects)
			string[] allAnswers = divisor[1].Split('#');
			answerList[arrayNo] = (UnityScript.Lang.Array)allAnswers;
			
			arrayNo++;
		}
	}
	
	//Initialize order array
	public void GenerateOrder()
	{
		for(int i = 0; i < totalQuestions; i++)
		{
			randomOrder[i] = i;
		}
		
		ShuffleArray ();
	}
	
	//Shuffle array
	public void ShuffleArray()
	{
		int j;
		int temp;

		// This is a Fisher-Yates shuffle. Random.Range(int, int) excludes its max, so j runs from
		// i to totalQuestions - 1 and every order is equally likely.
		for(int i = 0; i < totalQuestions; i++)
		{
			j = Random.Range(i, totalQuestions);
			temp = randomOrder[i];
			randomOrder[i] = randomOrder[j];
			randomOrder[j] = temp;
		}
	}

	//Check if the picked object correspond to one of the correct question tags
	public bool CheckTag(string userAnswer)
	{
		foreach (var answer in answerList[randomOrder[questionCount]]) 
		{
			// Both sides are strings, so this compares text, not references.
			if(object.Equals(answer, userAnswer))
			{
				return true;
			}
		}
		
		return false;
	}

	//Check if the picked object ins't already in the user answer, called for multiple correct answer questions
	public bool CheckRepeat(string userAnswer)
	{
		foreach (var answer in userAnswerList) 
		{
			if(object.Equals(answer, userAnswer))
			{
				return true;
			}
		}
		
		return false;
	}

	//Check if the picked object correspond to the correct question tag
	public bool CheckTagType3(string userAnswer, string correctAnswer)
	{
		// The expected tag is the second comma-separated field, so an entry with no comma throws
		// IndexOutOfRangeException.
		string[] correctAnswerSplit = correctAnswer.Split (',');
		string correctTag = correctAnswerSplit [1];
		if (correctTag == userAnswer) 
		{
			return true;
		} 
		else 
		{
			return false;
		}
	}

	//Hide objects on question
	public void hideSceneObjects()
	{
		//Check that we weren't already in this method as it is called on the Update method inside every frame
		if (hidedObjects == false) 
		{
			//Get object tags
			string answerString = answerList [randomOrder [questionCount]].toString ();
			// The entry needs at least four '%' pieces, or the reads below throw.
			string[] answerArray = answerString.Split ('%');
			string correctAnswer = answerArray [1];
			string controlAnswer1 = answerArray [2];
			// Every tag listed below must be on an active object in the scene, or
			// FindGameObjectWithTag returns null.
			string controlAnswer2 = answerArray [3];

			//Array list of all pickable objects 
			string[] tags = new string[] {
				"printermultifunction",
				"printerlaserjet",
				"printerinkjet",
				"scan",
				"portablescan",
				"speaker",
				"microphone",
				"usbdrive",
				"keyboard",
				"mouse",
				"monitor",
				"webCam",
				"ssddrive",
				"hdDrive",
				"pc_dvd",
				"headset",
				"multifunctionScan",
				"gamingPc",
				"lowPc",
				"mediumPc"
			};

			//Search pickable objects list
			foreach(string tag in tags)
			{
				//Get object with current iteration tag
				GameObject currentObject = GameObject.FindGameObjectWithTag(tag);
				
				//Check if it is the correct or control object of the question
				if (currentObject.tag == correctAnswer || currentObject.tag == controlAnswer1 || currentObject.tag == controlAnswer2) 
				{
					//Get information pane of the correct or control object
					currentObject.renderer.enabled = true;
					// Hiding only switches renderers off, so colliders stay active and hidden
					// objects can still be clicked. Each kept object also needs an active object
					// tagged with its tag plus "infopane".
					GameObject informationPane = GameObject.FindGameObjectWithTag(currentObject.tag+"infopane");
					informationPane.renderer.enabled = true;
				}
				else
				{
					//Hide all other objects
					currentObject.renderer.enabled = false;
				}
			}

			hidedObjects = true;
		}
	}

	//Show all objects
	public void showSceneObjects()
	{
		// This must list the same tags as hideSceneObjects so that every hidden object is shown
		// again.
		string[] tags = new string[] 
		{
			"printermultifunction",
			"printerlaserjet",
			"printerinkjet",
			"scan",
			"portablescan",
			"speaker",
			"microphone",
			"usbdrive",
			"keyboard",
			"mouse",
			"monitor",
			"webCam",
			"ssddrive",
			"hdDrive",
			"pc_dvd",
			"headset",
			"multifunctionScan",
			"gamingPc",
			"lowPc",
			"mediumPc"
		};

		//Search list of al pickable objects
		if (hidedObjects)
		{
			foreach(string tag in tags)
			{
				//Get boject with current iteration tag
				GameObject currentObject = GameObject.FindGameObjectWithTag(tag);
				
				//Show object
				currentObject.renderer.enabled = true;

				//Hide information panes of every object
				GameObject informationPane = GameObject.FindGameObjectWithTag("printerinkjetinfopane");
				informationPane.renderer.enabled = false;
				informationPane = GameObject.FindGameObjectWithTag("printerlaserjetinfopane");
				informationPane.renderer.enabled = false;
				informationPane = GameObject.FindGameObjectWithTag("printermultifunctioninfopane");
				informationPane.renderer.enabled = false;
				informationPane = GameObject.FindGameObjectWithTag("multifunctionScaninfopane");
				informationPane.renderer.enabled = false;
				informationPane = GameObject.FindGameObjectWithTag("gamingPcinfopane");
				informationPane.renderer.enabled = false;
				informationPane = GameObject.FindGameObjectWithTag("lowPcinfopane");
				informationPane.renderer.enabled = false;
				informationPane = GameObject.FindGameObjectWithTag("mediumPcinfopane");
				informationPane.renderer.enabled = false;
				informationPane = GameObject.FindGameObjectWithTag("portablescaninfopane");
				informationPane.renderer.enabled = false;
				informationPane = GameObject.FindGameObjectWithTag("scaninfopane");
				informationPane.renderer.enabled = false;
			}
			// Reset so that the next type-3 question hides its objects again.
			hidedObjects = false;
		}
	}
}
