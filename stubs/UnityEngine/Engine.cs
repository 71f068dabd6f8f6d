// Stand-in for the Unity player: scene loading, the frame loop, coroutines, and a text screen with
// typed commands in place of the phone's screen and touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		const float FrameTime = 0.02f;
		const int SplashFrames = 160, QuietFrames = 5, MaxFrames = 20000;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Component> components = new List<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly StringBuilder said = new StringBuilder();

		internal static string pendingScene;
		internal static bool quit;
		internal static List<Control> drawn = new List<Control>();
		internal static int counter, actIndex;
		internal static string actText;

		/// <summary>The scene that is loaded.</summary>
		public static string Scene { get; private set; }
		/// <summary>The controls of the last drawing pass, numbered from 1.</summary>
		public static List<Control> Controls { get; private set; } = new List<Control>();
		/// <summary>True once the app has called Application.Quit.</summary>
		public static bool HasQuit { get { return quit; } }

		public static void Register(string scene, Action build) { scenes[scene] = build; }

		internal static void Added(Component c) { components.Add(c); }
		internal static void Say(string line) { said.AppendLine(line); }

		/// <summary>Loads a scene afresh, as a new start of the app, and returns the screen.</summary>
		public static string Start(string scene)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			components.Clear();
			coroutines.Clear();
			GUI.focused = string.Empty;
			quit = false;
			pendingScene = scene;
			return RunUntilIdle();
		}

		/// <summary>Carries out one typed command and returns what it printed and the screen after it.</summary>
		public static string Command(string line)
		{
			string[] p = line.Trim().Split(new[] { ' ' }, 3);
			switch (p[0])
			{
				case "tap":
					actIndex = int.Parse(p[1]);
					Control target = Controls.FirstOrDefault(c => c.Number == actIndex);
					if (target == null || target.Kind != "textfield") GUI.focused = string.Empty;
					Input.touching = true;
					break;
				case "type":
					actIndex = int.Parse(p[1]);
					actText = p.Length > 2 ? p[2] : string.Empty;
					break;
				case "key":
					Input.key = p[1] == "escape" ? KeyCode.Escape : p[1] == "up" ? KeyCode.UpArrow : p[1] == "down" ? KeyCode.DownArrow : KeyCode.None;
					break;
				case "quit":
					quit = true;
					return string.Empty;
			}
			return RunUntilIdle();
		}

		/// <summary>Plays from the given scene, reading commands until quit or the end of input.</summary>
		public static void Run(string scene, TextReader input, TextWriter output)
		{
			output.Write(Start(scene));
			string line;
			while (!quit && (line = input.ReadLine()) != null)
			{
				if (line.Trim() == string.Empty) continue;
				output.Write(Command(line));
			}
		}

		static string RunUntilIdle()
		{
			int quiet = 0;
			for (int f = 0; f < MaxFrames && !quit; f++)
			{
				Frame();
				actIndex = 0;
				actText = null;
				Input.touching = false;
				Input.key = KeyCode.None;
				bool busy = pendingScene != null || WWW.pending > 0 || coroutines.Any(c => c.routine.Current is WaitForSeconds);
				if (WWW.pending > 0) Thread.Sleep(1);
				quiet = busy ? 0 : quiet + 1;
				if (quiet >= QuietFrames && f >= SplashFrames) break;
			}
			StringBuilder screen = new StringBuilder(said.ToString());
			said.Clear();
			screen.AppendLine("-- " + Scene + " --");
			foreach (Control c in Controls) screen.AppendLine(c.ToString());
			foreach (GUITexture t in components.OfType<GUITexture>().Where(t => t.enabled))
				screen.AppendLine("    GUITexture " + t.gameObject.name + " " + t.pixelInset);
			foreach (GUIText t in components.OfType<GUIText>().Where(t => t.enabled))
				screen.AppendLine("    GUIText " + t.gameObject.name + " fontSize " + t.fontSize);
			return screen.ToString();
		}

		static void Frame()
		{
			if (pendingScene != null)
			{
				Scene = pendingScene;
				pendingScene = null;
				foreach (Component c in components.ToList()) Call(c, "OnDestroy");
				components.Clear();
				coroutines.Clear();
				started.Clear();
				scenes[Scene]();
				// Awake runs only once the whole builder has finished, and only for components
				// present then. Unity calls Awake on a component added to an active object as
				// AddComponent returns, so fields set by the builder are already in place here but
				// not there. A component added later never gets Awake in this stub.
				foreach (Component c in components.ToList()) Call(c, "Awake");
			}
			Time.time += FrameTime;
			foreach (Component c in components.ToList())
				if (c is Behaviour b && b.enabled && started.Add(c)) Call(c, "Start");
			foreach (Component c in components.ToList()) Call(c, "FixedUpdate");
			// FixedUpdate and Update go to every component, enabled or not, and FixedUpdate runs
			// once a frame. Unity skips disabled behaviours and runs FixedUpdate on its own fixed
			// timestep.
			foreach (Component c in components.ToList()) Call(c, "Update");
			foreach (Coroutine co in coroutines.ToList())
			{
				object waitingOn = co.routine.Current;
				if (co.resumeAt > Time.time || (waitingOn is WWW w && !w.isDone)) continue;
				Step(co);
			}
			if (Input.touching) Pass(EventType.MouseUp);
			if (actText != null) Pass(EventType.MouseUp);
			if (Input.key != KeyCode.None) { Pass(EventType.KeyDown); Pass(EventType.KeyUp); }
			Pass(EventType.Repaint);
			Controls = drawn;
		}

		static void Pass(EventType type)
		{
			Event.current = new Event { type = type, keyCode = Input.key };
			counter = 0;
			drawn = new List<Control>();
			foreach (Component c in components.ToList())
				if (Method(c, "OnGUI") != null) GUI.Run(() => Call(c, "OnGUI"));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (!components.Contains(co.owner)) { coroutines.Remove(co); return; }
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Report(co.owner, "coroutine", e); more = false; }
			if (!more) { coroutines.Remove(co); return; }
			co.resumeAt = co.routine.Current is WaitForSeconds ws ? Time.time + ws.seconds : Time.time + FrameTime / 2;
		}

		static MethodInfo Method(Component c, string name)
		{
			return c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		}

		static void Call(Component c, string name)
		{
			if (!components.Contains(c)) return;
			MethodInfo m = Method(c, name);
			if (m == null) return;
			try { m.Invoke(c, null); }
			catch (TargetInvocationException e) { Report(c, name, e.InnerException); }
		}

		static void Report(Component c, string where, Exception e)
		{
			Console.Error.WriteLine(c.GetType().Name + "." + where + ": " + e);
		}
	}
}
