//The game's menus, levels and pause, run through examples/Player's scenes and commands against stubs/GameServer
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
	GameServer server;
	string address;

	public GameTests()
	{
		// Binding to port 0 lets the system choose a free port, which is read back and released so
		// that GameServer can listen on it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new GameServer(port);
		address = "localhost:" + port;
		// These settings are static, so each test points the game at its own server and puts the
		// user, the level and the audio pause back to their starting values before Program.Start.
		GlobalControl.AjustServerIp(address);
		GlobalControl.globalUserId = -1;
		GlobalControl.globalLevelId = 0;
		AudioListener.pause = false;
		Program.Start();
	}

	public void Dispose()
	{
		// Each test's server is stopped after the test.
		server.Stop();
	}

	/// <summary>
	/// Commands run in the given order, and all their output is gathered into one string; the bool
	/// that Execute returns is not looked at.
	/// </summary>
	static string Run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands)
			Program.Execute(command, output);
		return output.ToString();
	}

	string Ask(string path)
	{
		// Sends a blocking GET straight to the test server, without going through the game, to
		// read or store data for a test.
		return new HttpClient().GetStringAsync("http://" + address + path).Result;
	}

	static GameManager Level(int levelId)
	{
		// The level id is set before the scene loads, and one frame runs before the GameManager is
		// looked up on the object tagged GameController.
		GlobalControl.globalLevelId = levelId;
		Host.Load("Level" + levelId + "Scene");
		Run("frames 1");
		return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
	}

	static void AwaitAnswer(GameManager gameManager)
	{
		// Frames run in batches of ten until the level asks a question; the loop does not end if
		// answerActive never becomes true.
		while (!gameManager.answerActive)
			Run("frames 10");
	}

	[Fact]
	public void MainMenuStartsLevelOneWithNobodyLoggedInAndQuitEndsTheProgram()
	{
		string screen = Run("frames 1", "screen");
		Assert.Contains("Label VIRTUAL PC", screen);
		Assert.Contains("Button Leaderboard", screen);
		// Without a logged-in user, New Game goes straight to Level1Scene instead of opening the
		// level list.
		Assert.Contains("scene Level1Scene", Run("click New Game", "frames 1", "screen"));
		Assert.Equal(1, GlobalControl.globalLevelId);

		// The program is started again because New Game has left the main menu; Execute returns
		// false once Quit is clicked.
		Program.Start();
		Assert.False(Program.Execute("click Quit", TextWriter.Null));
	}

	[Fact]
	public void LogInShowsTheNameAndAnEmptyNameLeavesNobodyLoggedIn()
	{
		// A name of a single space is typed into field 1, and the user id stays at -1.
		Run("type 1 ", "click Log in", "frames 1");
		Assert.Equal(-1, GlobalControl.globalUserId);

		// New Game stays disabled until a frame has run after Log in; the server gives the same id
		// when asked for the same name again.
		Assert.Contains("Button New Game (disabled)", Run("type 1 alice", "click Log in", "screen"));
		string screen = Run("frames 1", "screen");
		Assert.Contains("Label Logged\nLabel alice\n", screen);
		Assert.Contains("Button New Game\n", screen);
		Assert.Equal("alice", GlobalControl.globalUsername);
		Assert.Equal(Ask("/login?username=alice"), GlobalControl.globalUserId.ToString());
	}

	[Fact]
	public void ServerDownLeavesNobodyLoggedInAndTheRankingUnavailable()
	{
		// With the server stopped before any request, the login fails and the leaderboard shows
		// its unavailable message.
		server.Stop();
		Run("type 1 alice", "click Log in", "frames 1");
		Assert.Equal(-1, GlobalControl.globalUserId);
		Assert.Contains("Label The ranking is unavailable", Run("click Leaderboard", "frames 1", "screen"));
	}

	[Fact]
	public void SecondLevelOpensOnceTheLevelOneGoalIsStoredAlsoBackFromALevel()
	{
		Run("type 1 bob", "click Log in", "frames 2");
		string screen = Run("click New Game", "screen");
		// A new user sees only the first level enabled.
		Assert.Contains("Button First level\nButton Second level (disabled)\nButton Third level (disabled)", screen);

		// Storing the level goal for level 1 on the server, then entering the first level, pausing
		// and quitting, makes the level list enable the second level after it is reloaded.
		Ask("/setResults?user_id=" + GlobalControl.globalUserId + "&score=" + GlobalControl.levelGoalScore + "&time=40.5&level_id=1");
		Run("click First level", "frames 2", "key escape", "click Quit", "frames 3");
		screen = Run("click New Game", "screen");
		Assert.Contains("Button Second level\nButton Third level (disabled)", screen);
	}

	[Fact]
	public void LeaderboardListsTheUsersByScoreAndEscapeResetsIt()
	{
		string carol = Ask("/login?username=carol"), dave = Ask("/login?username=dave");
		Ask("/setResults?user_id=" + carol + "&score=50&time=30&level_id=1");
		Ask("/setResults?user_id=" + dave + "&score=80&time=30&level_id=1");
		Ask("/setResults?user_id=" + dave + "&score=30&time=30&level_id=2");
		// Scores add up across levels: dave has 80 + 30 = 110 and carol has 50, so dave comes
		// first.
		Assert.Contains("Label 1. dave   110\nLabel 2. carol   50\n", Run("click Leaderboard", "frames 1", "screen"));

		Ask("/setResults?user_id=" + carol + "&score=90&time=30&level_id=2");
		// Escape closes the leaderboard; after carol's 90 for level 2 (50 + 90 = 140), opening it
		// again fetches the new order.
		Assert.DoesNotContain("Box Leaderboard", Run("key escape", "screen"));
		Assert.Contains("Label 1. carol   140\nLabel 2. dave   110\n", Run("click Leaderboard", "frames 1", "screen"));
	}

	[Fact]
	public void OptionsSetTheVolumeTheQualityAndTheServerAddress()
	{
		Run("click Options", "slide 0.3");
		Assert.Equal(0.3f, AudioListener.volume);

		Run("click Graphics");
		// Increase is clicked until the quality level reaches 5, where the button is disabled and
		// five stars show.
		while (QualitySettings.GetQualityLevel() < 5)
			Run("click Increase");
		Assert.Contains("Button Increase (disabled)\nBox stars 5", Run("frames 1", "screen"));
		Run("click Decrease");
		Assert.Equal(4, QualitySettings.GetQualityLevel());

		// The address typed into field 2 is not applied until Ok is clicked; the ranking URL is
		// then built from it.
		Run("click System", "type 2 localhost:9999");
		Assert.Equal(address, GlobalControl.globalServerIp);
		Run("click Ok");
		Assert.Equal("http://localhost:9999/getRanking", GlobalControl.getRankingURL);
		Assert.DoesNotContain("Toolbar", Run("frames 1", "screen"));
	}

	[Fact]
	public void LevelPlayScoresPicksOfTypesTwoAndThreeAndHintsAfterFifteenSeconds()
	{
		GameManager gameManager = Level(3);
		//A level file with Windows line endings and a final newline reads the same
		gameManager.textFile.text = gameManager.textFile.text.Replace("\n", "\r\n") + "\r\n";
		gameManager.ProcessTextFile();
		//Line 4 of Level3.txt asks for every computer, line 6 for one of three printers
		gameManager.randomOrder[0] = 3;
		gameManager.randomOrder[1] = 5;
		AwaitAnswer(gameManager);
		string screen = Run("screen");
		Assert.Contains("Label Pick every computer", screen);
		Assert.Contains("sounds: clock", screen);
		// Two of the three computers leave the score at 0; only the third pick completes the
		// question and gives 10.
		Run("pick gamingPc", "pick lowPc");
		Assert.Equal(0, gameManager.score);
		Run("pick mediumPc");
		Assert.Equal(10, gameManager.score);
		Assert.Contains("Area small bubble 260x120\nLabel Correct", Run("frames 1", "screen"));

		AwaitAnswer(gameManager);
		screen = Run("frames 1", "screen");
		Assert.Contains("Label A student prints", screen);
		Assert.Contains("hidden: scan, portablescan, speaker, microphone, usbdrive, keyboard, mouse, monitor, webCam, ssddrive, hdDrive, pc_dvd, headset, multifunctionScan, gamingPc, lowPc, mediumPc, scaninfopane,", screen);
		// After 16 seconds, past the fifteen-second mark, the hint offer appears.
		Assert.Contains("Label Need a hint?", Run("wait 16", "screen"));

		Run("pick printerlaserjet");
		// The score stays at 10 after this pick, and the panes of all three printers are hidden.
		Assert.Equal(10, gameManager.score);
		Assert.Contains("hidden: printerinkjetinfopane, printerlaserjetinfopane, printermultifunctioninfopane, scaninfopane,", Run("screen"));
	}

	[Fact]
	public void WrongPickOfATypeTwoQuestionEndsIt()
	{
		GameManager gameManager = Level(1);
		//Line 10 of Level1.txt asks for every input device
		gameManager.randomOrder[0] = 9;
		AwaitAnswer(gameManager);
		Run("pick keyboard", "pick monitor", "wait 3");
		Assert.Equal(0, gameManager.score);
		Assert.Equal(1, gameManager.questionCount);
	}

	[Fact]
	public void LevelEndShowsAndStoresTheResultsAndMainMenuGoesBack()
	{
		// A best score of 60 is stored for erin before the level, so the results compare it with
		// this run.
		GlobalControl.globalUserId = int.Parse(Ask("/login?username=erin"));
		Ask("/setResults?user_id=" + GlobalControl.globalUserId + "&score=60&time=99&level_id=1");
		GameManager gameManager = Level(1);
		for (int question = 0; question < gameManager.levelQuestions; question++)
		{
			AwaitAnswer(gameManager);
			// Every tag listed in answerList for each question is picked, so each question is
			// answered fully and the score reaches 100.
			foreach (object tag in gameManager.answerList[gameManager.randomOrder[question]])
				Run("pick " + tag);
		}
		Assert.Contains("Label Congratulations", Run("wait 3", "screen"));
		string screen = Run("wait 4", "screen");
		Assert.Contains("Box Results\nLabel Score: 100\nLabel Time: ", screen);
		Assert.Contains("Label Best score: 60\nLabel Goal reached\n", screen);
		// The stored result for level 1 now begins with 100.
		Assert.StartsWith("100|", Ask("/getUserResults?user_id=" + GlobalControl.globalUserId + "&level_id=1"));

		Assert.Contains("scene MainMenuScene", Run("click Main Menu", "frames 1", "screen"));
		Assert.Equal(0, GlobalControl.globalLevelId);
	}

	[Fact]
	public void PauseStopsTimeAndSoundUntilContinueAndQuitGoesToTheMainMenu()
	{
		GameManager gameManager = Level(1);
		AwaitAnswer(gameManager);
		string screen = Run("key escape", "screen");
		Assert.Contains("Label GAME PAUSED\nButton Continue\nButton Restart Level\nButton Options\nButton Quit\nBox divider\nLabel Not logged in", screen);
		Assert.Contains("sounds: paused", screen);
		float time = gameManager.time;
		Run("wait 2");
		// While the game is paused, two seconds of waiting leave the level time unchanged.
		Assert.Equal(time, gameManager.time);

		Assert.Contains("sounds: clock", Run("click Continue", "frames 1", "screen"));
		// After Continue the clock sound comes back and the level time moves on again.
		Assert.True(gameManager.time > time);
		Assert.Contains("scene MainMenuScene", Run("key escape", "click Quit", "frames 1", "screen"));
	}

	[Fact]
	public void CameraFliesInThenOrbitsAndZoomsWithinTheLevelLimits()
	{
		Level(1);
		// The first check comes after the 3.5-second fly-in; each later axis is set back to 0
		// before the next one is tried, because an axis keeps its value between commands.
		Assert.Contains("camera (-8.60, 1.70, 3.90)", Run("wait 3.5", "screen"));
		Assert.Contains("camera (-8.60, 1.70, 4.40)", Run("axis Mouse ScrollWheel 1", "wait 2", "screen"));
		Assert.Contains("camera (-8.60, 1.70, 3.40)", Run("axis Mouse ScrollWheel -1", "wait 3", "screen"));
		Assert.Contains("camera (-8.60, 2.10, 3.40)", Run("axis Mouse ScrollWheel 0", "axis Vertical 1", "wait 2", "screen"));
		Assert.Contains("camera (-10.60, 2.10, 5.40)", Run("axis Vertical 0", "axis Horizontal -1", "frames 53", "screen"));
	}

	[Fact]
	public void ObjectUnderTheMouseIsLightenedWhileAnAnswerIsAwaited()
	{
		GameManager gameManager = Level(1);
		// Before a question is asked, pointing at the keyboard leaves its colour at 0.40; once an
		// answer is awaited it is lightened to 0.70.
		Assert.Contains("mouse over: keyboard (0.40, 0.40, 0.40)", Run("wait 1", "point keyboard", "screen"));
		AwaitAnswer(gameManager);
		Assert.Contains("mouse over: keyboard (0.70, 0.70, 0.70)", Run("point keyboard", "screen"));
		Assert.Contains("mouse over: mouse (0.70, 0.70, 0.70)", Run("point mouse", "screen"));
		// After the pointer moves to the mouse, the keyboard's material is back at its red value
		// of 0.4.
		Assert.Equal(0.4f, GameObject.FindGameObjectWithTag("keyboard").renderer.materials[0].color.r);
	}
}
