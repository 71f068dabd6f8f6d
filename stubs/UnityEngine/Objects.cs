// Stand-in for the Unity engine: objects, components, values and services that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		public string name = string.Empty;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "") { this.name = name; }

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return gameObject.GetComponent<GUIText>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public int fontSize;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class TextAsset : Object
	{
		public string text = string.Empty;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() { return string.Format("({0:0.#},{1:0.#},{2:0.#},{3:0.#})", x, y, width, height); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
	}

	public static class Screen
	{
		// A phone held upright.
		public static int width { get { return 720; } }
		/// <summary>
		/// Unlike Unity, which reports the actual display size, both values are fixed, so every
		/// layout sees 720 by 1280.
		/// </summary>
		public static int height { get { return 1280; } }
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>Set by PERSISTENT_DATA_PATH; a folder under the working directory when unset.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.CurrentDirectory, "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void OpenURL(string url) { Engine.Say("OpenURL " + url); }
		public static void Quit() { Engine.Say("Quit"); Engine.quit = true; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>
		/// The type is ignored, and the asset depends only on the file's extension. Unity returns
		/// only an asset of the type asked for.
		/// </summary>
		public static Object Load(string path, Type type) { return Load(path); }

		/// <summary>Files under Resources/ beside the program; each is loaded once and shared.</summary>
		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object asset)) return asset;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			switch (Path.GetExtension(file))
			{
				case ".guiskin": asset = new GUISkin(File.ReadAllLines(file).Where(l => l.Trim() != string.Empty).Select(l => l.Trim())); break;
				case ".png": asset = new Texture2D(); break;
				default: asset = new TextAsset { text = File.ReadAllText(file) }; break;
			}
			asset.name = path;
			return loaded[path] = asset;
		}
	}

	public enum KeyCode { None, Escape, UpArrow, DownArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude, longitude;
	}

	public class LocationService
	{
		/// <summary>DEVICE_LOCATION gives "latitude,longitude"; unset, location services are off.</summary>
		public bool isEnabledByUser { get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DEVICE_LOCATION")); } }
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData
		{
			get
			{
				string[] p = Environment.GetEnvironmentVariable("DEVICE_LOCATION").Split(',');
				return new LocationInfo { latitude = float.Parse(p[0]), longitude = float.Parse(p[1]) };
			}
		}
		/// <summary>
		/// Status goes straight to Running or Stopped. Unity passes through Initializing first, so
		/// a loop that waits on Initializing ends at once here.
		/// </summary>
		public void Start() { status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Stopped; }
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	public static class Input
	{
		internal static KeyCode key;
		internal static bool touching;
		public static readonly LocationService location = new LocationService();

		public static bool GetKey(KeyCode k) { return key == k; }
		public static int touchCount { get { return touching ? 1 : 0; } }
		public static Touch[] touches { get { return touching ? new[] { GetTouch(0) } : new Touch[0]; } }
		/// <summary>
		/// The index is ignored and every touch is in the Ended phase with zero delta, so a tap
		/// ends in the same frame it starts.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { phase = TouchPhase.Ended }; }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class TouchScreenKeyboard
	{
		public static bool hideInput;
		public string text = string.Empty;
		public bool active = true;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder)
		{
			// No keyboard appears and only the text is kept. The type and flags are ignored, and
			// active stays true.
			return new TouchScreenKeyboard { text = text };
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>
	/// An HTTP GET, or a POST with a form. WWW_BASE (say http://127.0.0.1:8085) takes the place of
	/// the scheme and host of every address, so the service stand-in on this machine answers.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		internal static int pending;
		volatile bool done;
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return done; } }

		public WWW(string url) : this(url, null) { }

		/// <summary>With a form, a POST of its fields as the body.</summary>
		public WWW(string url, WWWForm form)
		{
			Uri uri = new Uri(url);
			string bas = Environment.GetEnvironmentVariable("WWW_BASE");
			if (!string.IsNullOrEmpty(bas)) uri = new Uri(bas.TrimEnd('/') + uri.PathAndQuery);
			Interlocked.Increment(ref pending);
			(form == null ? client.GetAsync(uri) : client.PostAsync(uri, new FormUrlEncodedContent(form.fields))).ContinueWith(t =>
			{
				try
				{
					HttpResponseMessage r = t.Result;
					text = r.Content.ReadAsStringAsync().Result;
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception)
				{
					error = "couldn't connect to host";
					text = string.Empty;
				}
				done = true;
				Interlocked.Decrement(ref pending);
			});
		}

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
