//Stands in for the Unity engine: game objects, their components and coroutines
using System.Collections;
using System.Net.Http;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		//A new object belongs to the scene being built
		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
				Host.unstarted.Add(component as MonoBehaviour);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that no object carries gives null; a tag not defined in the project also gives
			// null here, unlike Unity, which throws.
			return Host.objects.FirstOrDefault(o => o.tag == tag);
		}

		//Calls a script's method by name, as Unity does with its messages
		internal void SendMessage(string method)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				Host.Send(behaviour, method);
		}
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public Renderer renderer
		{
			get { return gameObject.renderer; }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		//Runs the routine to its first yield; the frame loop goes on with it
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			coroutine.Step();
			if (!coroutine.done)
				Host.coroutines.Add(coroutine);
			return coroutine;
		}
	}

	public class Coroutine
	{
		IEnumerator routine;
		object waitFor;
		double until;
		internal bool done;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		internal bool Ready()
		{
			if (waitFor is WaitForSeconds)
				return Time.time >= until;
			if (waitFor is WWW)
				return (waitFor as WWW).isDone;
			if (waitFor is Coroutine)
				return (waitFor as Coroutine).done;
			return true;
		}

		internal void Step()
		{
			try
			{
				done = !routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				done = true;
			}
			if (done)
				return;
			waitFor = routine.Current;
			if (waitFor is WaitForSeconds)
				until = Time.time + (waitFor as WaitForSeconds).seconds;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	//A real HTTP GET; the reply is there when the constructor returns
	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = "";
		public string error;
		public bool isDone;

		public WWW(string url)
		{
			try
			{
				// This blocks until the reply arrives or the ten-second timeout passes, unlike
				// Unity's WWW, which downloads in the background and sets isDone later.
				text = client.GetStringAsync(url).Result;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
			isDone = true;
		}

		public static string EscapeURL(string text)
		{
			// Spaces become %20 here, while Unity's EscapeURL writes them as a plus sign.
			return Uri.EscapeDataString(text);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
	}

	public class Material
	{
		public Color color;
	}

	//A sphere around the object's position
	public class Collider : Component
	{
		internal float radius = 0.5f;
	}

	//An orthographic camera looking along its forward axis
	public class Camera : Component
	{
		public static Camera main
		{
			get
			{
				GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
				return camera == null ? null : camera.GetComponent<Camera>();
			}
		}

		//An orthographic size of 5: the screen's height shows 10 units
		float UnitsPerPixel
		{
			get { return 10f / Screen.height; }
		}

		public Ray ScreenPointToRay(Vector3 point)
		{
			Quaternion rotation = transform.rotation;
			Vector3 origin = transform.position + rotation * new Vector3((point.x - Screen.width / 2f) * UnitsPerPixel, (point.y - Screen.height / 2f) * UnitsPerPixel, 0);
			return new Ray(origin, rotation * new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 offset = point - transform.position;
			Quaternion rotation = transform.rotation;
			return new Vector3(Vector3.Dot(offset, rotation * new Vector3(1, 0, 0)) / UnitsPerPixel + Screen.width / 2f,
				Vector3.Dot(offset, rotation * new Vector3(0, 1, 0)) / UnitsPerPixel + Screen.height / 2f,
				Vector3.Dot(offset, rotation * new Vector3(0, 0, 1)));
		}
	}

	public class AudioClip
	{
		public string name;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			// Only the clip's name goes into Host.sounds: nothing plays and volumeScale is
			// ignored, unlike Unity.
			if (clip != null)
				Host.sounds.Add(clip.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class TextAsset
	{
		public string text;
	}

	public class Texture
	{
		public string name = "";
		public int width;
		public int height;
	}

	//A blank texture of a given size
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
