//Does the Unity engine's part: builds the game's scenes, loads the main menu and turns the commands
//read from standard input into the input of the frame loop
using System.Globalization;
using UnityEngine;

public static class Program
{
	//Objects that the level's questions are answered with, and those that have an information pane
	static string[] deviceTags = { "printermultifunction", "printerlaserjet", "printerinkjet", "scan", "portablescan",
		"speaker", "microphone", "usbdrive", "keyboard", "mouse", "monitor", "webCam", "ssddrive", "hdDrive", "pc_dvd",
		"headset", "multifunctionScan", "gamingPc", "lowPc", "mediumPc" };
	/// <summary>
	/// Every tag here is also in deviceTags; BuildLevel gives each one an extra object tagged with
	/// the tag plus infopane.
	/// </summary>
	static string[] paneTags = { "printerinkjet", "printerlaserjet", "printermultifunction", "scan", "portablescan",
		"multifunctionScan", "gamingPc", "lowPc", "mediumPc" };
	static AudioClip click = new AudioClip { name = "click" };

	public static void Main()
	{
		// The real console writer is kept before the redirect, so command replies still reach
		// standard output while script output is dropped.
		TextWriter output = Console.Out;
		//Unity shows nothing that scripts write to the console
		Console.SetOut(TextWriter.Null);
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line, output))
		{
		}
	}

	public static void Start()
	{
		// Scenes are stored as builders, so each Load, including a return to the menu, builds the
		// scene's objects anew.
		Host.scenes["MainMenuScene"] = BuildMainMenu;
		Host.scenes["Level1Scene"] = () => BuildLevel(1);
		Host.scenes["Level2Scene"] = () => BuildLevel(2);
		Host.scenes["Level3Scene"] = () => BuildLevel(3);
		Host.quit = false;
		Host.Load("MainMenuScene");
	}

	//Runs one command; false once the program ends
	public static bool Execute(string line, TextWriter output)
	{
		// Only the first space splits, so the rest keeps its spaces: "type 1 my name" gives the
		// command type and the rest "1 my name".
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
		case "frames":
			Run(int.Parse(rest));
			break;
		case "wait":
			// Seconds become frames at 60 a second, the rate at which the stub's Time advances
			// when timeScale is 1: wait 1.5 runs 90 frames.
			Run((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) * 60));
			break;
		case "click":
			// The first enabled button drawn with exactly this text in the next frame takes the
			// click; if none matches, the click is cleared at the end of that frame.
			GUI.clicked = rest;
			Run(1);
			break;
		case "type":
			// Text fields are counted in drawing order from 1: "type 2 Bob" gives the second field
			// drawn in the next frame the text Bob.
			string[] field = rest.Split(' ', 2);
			GUI.typedField = int.Parse(field[0]);
			GUI.typedText = field.Length > 1 ? field[1] : "";
			Run(1);
			break;
		case "slide":
			// The value reaches every enabled slider drawn in the next frame, each clamped to its
			// own range.
			GUI.slid = float.Parse(rest, CultureInfo.InvariantCulture);
			Run(1);
			break;
		case "key":
			Input.keyDown = rest;
			Run(1);
			break;
		case "axis":
			// The last space splits, so axis names may hold spaces: "axis Mouse ScrollWheel 0.5"
			// sets Mouse ScrollWheel to 0.5, which holds until set again.
			int space = rest.LastIndexOf(' ');
			Input.axes[rest.Substring(0, space)] = float.Parse(rest.Substring(space + 1), CultureInfo.InvariantCulture);
			Run(1);
			break;
		case "point":
		case "pick":
			GameObject target = GameObject.FindGameObjectWithTag(rest);
			if (target == null || Camera.main == null)
			{
				output.WriteLine("nothing tagged " + rest + " to point at");
				break;
			}
			// The mouse stays at this point in later frames, so the object stays hovered; only the
			// press of pick lasts a single frame.
			Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
			Input.mouseDown = words[0] == "pick";
			Run(1);
			break;
		case "screen":
			Print(output);
			break;
		case "quit":
			return false;
		case "":
			break;
		default:
			output.WriteLine("unknown command: " + line);
			break;
		}
		return !Host.quit;
	}

	static void Run(int frames)
	{
		for (int frame = 0; frame < frames && !Host.quit; frame++)
			Host.Frame();
	}

	//What the last frame showed
	static void Print(TextWriter output)
	{
		output.WriteLine("scene " + Application.loadedLevelName);
		foreach (string control in Host.drawn)
			output.WriteLine(control);
		if (Camera.main != null)
			output.WriteLine("camera " + Camera.main.transform.position);
		output.WriteLine("hidden: " + string.Join(", ", Host.objects.Where(o => o.renderer != null && !o.renderer.enabled).Select(o => o.tag)));
		IEnumerable<string> playing = Host.objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null && a.isPlaying).Select(a => a.clip.name);
		// While AudioListener.pause is set only "paused" is written; otherwise the clips of
		// playing audio sources, then the names in Host.sounds from the last frame.
		output.WriteLine("sounds: " + (AudioListener.pause ? "paused" : string.Join(", ", playing.Concat(Host.sounds))));
		if (Host.hovered != null)
		{
			Color color = Host.hovered.renderer.materials[0].color;
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "mouse over: {0} ({1:0.00}, {2:0.00}, {3:0.00})", Host.hovered.tag, color.r, color.g, color.b));
		}
	}

	static void BuildMainMenu()
	{
		GameObject menu = new GameObject("Menu");
		menu.AddComponent<AudioSource>();
		// The menu scripts share one object, so they reach each other with GetComponent, as
		// UserControl does to reach MenuManager.
		menu.AddComponent<UserControl>();
		MenuManager menuManager = menu.AddComponent<MenuManager>();
		menuManager.audioClick = click;
		menuManager.darkTexture = new Texture2D(1280, 720) { name = "dark" };
		menuManager.divider = new Texture2D(300, 200) { name = "divider" };
		AddOptions(menu);
		menu.AddComponent<LeaderboardControl>();
	}

	static void AddOptions(GameObject holder)
	{
		OptionsControl options = holder.AddComponent<OptionsControl>();
		options.audioClick = click;
		options.optionsFrame = new Texture2D(600, 400) { name = "options" };
		options.starFrames = Enumerable.Range(0, 6).Select(level => new Texture2D(300, 60) { name = "stars " + level }).ToArray();
	}

	static void BuildLevel(int level)
	{
		GameObject controller = new GameObject("GameController") { tag = "GameController" };
		controller.AddComponent<AudioSource>();
		GameManager gameManager = controller.AddComponent<GameManager>();
		string questions = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels", "Level" + level + ".txt"));
		gameManager.textFile = new TextAsset { text = questions };
		// Counts the non-empty lines: with both \r and \n as separators and empty entries removed,
		// "Q1\r\nQ2\r\n\r\n" gives 2, whatever the line endings.
		gameManager.totalQuestions = questions.Split(new char[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries).Length;
		gameManager.audioClock = new AudioClip { name = "clock" };
		PauseControl pauseControl = controller.AddComponent<PauseControl>();
		pauseControl.darkTexture = new Texture2D(1280, 720) { name = "dark" };
		pauseControl.divider = new Texture2D(200, 4) { name = "divider" };
		AddOptions(controller);
		controller.AddComponent<InformationControl>();
		controller.AddComponent<ResultsControl>();

		GameObject model = new GameObject("Model");
		model.transform.position = new Vector3(-8.6f, 1.7f, 5.4f);
		model.AddComponent<AnimationControl>().gameController = controller;
		MessageControl messageControl = model.AddComponent<MessageControl>();
		messageControl.bubbleSmallFrame = new Texture2D(260, 120) { name = "small bubble" };
		messageControl.bubbleMediumFrame = new Texture2D(340, 200) { name = "medium bubble" };
		messageControl.bubbleBigFrame = new Texture2D(340, 300) { name = "big bubble" };
		gameManager.modelController = model;

		//The fly-in ends in front of the model, facing the devices behind it
		GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(-8.6f, 5, -6);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraControl>().target = model.transform;
		gameManager.cameraController = camera;

		for (int device = 0; device < deviceTags.Length; device++)
		{
			GameObject pickable = new GameObject(deviceTags[device]) { tag = deviceTags[device] };
			// Devices fill a grid of 5 columns, with columns and rows 1.2 apart, 2 units beyond
			// the model: device 7 is in column 2, row 1, at (-8.6, 1.1, 7.4).
			pickable.transform.position = model.transform.position + new Vector3(device % 5 * 1.2f - 2.4f, device / 5 * 1.2f - 1.8f, 2);
			pickable.AddComponent<Renderer>().materials = new Material[] { new Material { color = new Color(0.4f, 0.4f, 0.4f) } };
			// The collider lets the stub's raycast hit the device, so point, pick and the mouse
			// events can reach it.
			pickable.AddComponent<Collider>();
			pickable.AddComponent<FeedbackControl>().gameController = controller;
		}
		foreach (string tag in paneTags)
			new GameObject(tag + "infopane") { tag = tag + "infopane" }.AddComponent<Renderer>().enabled = false;
	}
}
