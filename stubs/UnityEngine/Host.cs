//Stands in for the Unity engine: the frame loop that a host program drives, and the engine's static services
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		//Scene builders by name, registered by the host
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> drawn = new List<string>();
		public static List<string> sounds = new List<string>();
		public static GameObject hovered;
		public static bool quit;
		internal static List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string nextScene;

		//Replaces the scene: its objects and coroutines end with it
		public static void Load(string name)
		{
			objects.Clear();
			unstarted.Clear();
			coroutines.Clear();
			hovered = null;
			nextScene = null;
			Application.loadedLevelName = name;
			scenes[name]();
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			MonoBehaviour[] fresh = unstarted.ToArray();
			unstarted.Clear();
			foreach (MonoBehaviour behaviour in fresh)
				Send(behaviour, "Awake");
			foreach (MonoBehaviour behaviour in fresh)
				Send(behaviour, "Start");

			//Mouse events go to the collider under the mouse
			GameObject over = null;
			RaycastHit hit;
			if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue))
				over = hit.transform.gameObject;
			if (hovered != null && hovered != over)
				hovered.SendMessage("OnMouseExit");
			if (over != null && hovered != over)
				over.SendMessage("OnMouseEnter");
			hovered = over;
			if (over != null)
				over.SendMessage("OnMouseOver");
			if (over != null && Input.GetMouseButtonDown(0))
				over.SendMessage("OnMouseDown");

			SendAll("Update");
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.done && coroutine.Ready())
					coroutine.Step();
			}
			coroutines.RemoveAll(c => c.done);
			SendAll("LateUpdate");

			drawn.Clear();
			sounds.Clear();
			SendAll("OnGUI");

			Input.Clear();
			GUI.Clear();
			if (nextScene != null)
				Load(nextScene);
		}

		static void SendAll(string method)
		{
			foreach (GameObject gameObject in objects.ToArray())
				gameObject.SendMessage(method);
		}

		//Scripts keep these methods private: they are called by name
		internal static void Send(MonoBehaviour behaviour, string method)
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (info == null)
				return;
			GUI.Reset();
			try
			{
				info.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static string unityVersion = "stand-in";

		//The scene is replaced at the end of the frame
		public static void LoadLevel(string name)
		{
			Host.nextScene = name;
		}

		public static void Quit()
		{
			Host.quit = true;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		internal static double time;

		public static float deltaTime
		{
			// Fixed at a sixtieth of a second times timeScale in this stub, whereas Unity measures
			// the time the last frame took, scaled by timeScale.
			get { return timeScale / 60f; }
		}
	}

	//Set by the host: a key or a button press lasts one frame, axes and the mouse position hold
	public static class Input
	{
		public static Vector3 mousePosition;
		public static string keyDown;
		public static bool mouseDown;
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(string name)
		{
			return keyDown == name;
		}

		public static bool GetMouseButtonDown(int button)
		{
			// Only button 0 can report a press here; Unity also reports buttons 1 and 2.
			return button == 0 && mouseDown;
		}

		public static float GetAxis(string name)
		{
			float value;
			axes.TryGetValue(name, out value);
			return value;
		}

		internal static void Clear()
		{
			keyDown = null;
			mouseDown = false;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, whereas Unity reports the size of the game view.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class QualitySettings
	{
		static int level = 3;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void IncreaseLevel()
		{
			level = Math.Min(level + 1, 5);
		}

		public static void DecreaseLevel()
		{
			level = Math.Max(level - 1, 0);
		}
	}

	//There is no graphics device here
	public static class SystemInfo
	{
		public static string graphicsDeviceName = "Null Device";
		public static int graphicsMemorySize = 0;
		public static string graphicsDeviceVersion = "none";
		public static string operatingSystem = System.Runtime.InteropServices.RuntimeInformation.OSDescription;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		//The nearest collider along the ray within the distance
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float nearest = distance;
			foreach (GameObject gameObject in Host.objects)
			{
				Collider collider = gameObject.GetComponent<Collider>();
				if (collider == null)
					continue;
				Vector3 offset = gameObject.transform.position - ray.origin;
				float along = Vector3.Dot(offset, ray.direction);
				float across = Vector3.Dot(offset, offset) - along * along;
				// Every collider counts as a sphere of its radius around its object's position,
				// whereas Unity tests the collider's own shape.
				if (across > collider.radius * collider.radius)
					continue;
				float enter = along - (float)Math.Sqrt(collider.radius * collider.radius - across);
				if (enter >= 0 && enter <= nearest)
				{
					nearest = enter;
					hit.transform = gameObject.transform;
				}
			}
			return hit.transform != null;
		}
	}
}
