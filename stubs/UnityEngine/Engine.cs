// A stand-in for Unity's engine API: the host's side. A host (the example, a test) registers the
// builder of each level's objects, sets input and steps frames; Reset clears everything.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f, FixedStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static int frameCount;
		internal static int levelToLoad = -1;
		static Action<int> levelBuilder;
		static float fixedTime;

		public static void RegisterLevels(Action<int> builder) => levelBuilder = builder;

		// Keeps an object and its children outside the scene, as a prefab to copy from.
		public static GameObject Prefab(GameObject go)
		{
			go.SetScene(GameObject.Prefab);
			return go;
		}

		public static void Frame()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours.ToList())
				if (!b.started && b.Running)
				{
					b.started = true;
					GameObject.Call(b, "Start");
				}
			for (fixedTime += Time.deltaTime; fixedTime >= FixedStep - 1e-5f; fixedTime -= FixedStep)
			{
				Time.deltaTime = FixedStep;
				foreach (MonoBehaviour b in behaviours.ToList()) if (b.started && b.Running) GameObject.Call(b, "FixedUpdate");
			}
			Time.deltaTime = FrameTime * Time.timeScale;
			foreach (MonoBehaviour b in behaviours.ToList()) if (b.started && b.Running) GameObject.Call(b, "Update");
			foreach (MonoBehaviour b in behaviours.ToList()) if (b.Running) b.StepRoutines();
			foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.InScene).ToList()) b.RunInvocations();
			EndFrame();
			frameCount++;
		}

		static void EndFrame()
		{
			foreach (Object o in toDestroy.ToList())
				if (o) Object.DestroyImmediate(o);
			toDestroy.Clear();
			Input.EndFrame();
			if (levelToLoad < 0) return;
			int level = levelToLoad;
			levelToLoad = -1;
			foreach (GameObject go in objects.Where(o => o.scene == GameObject.Level && o.transform.parent == null).ToList())
				go.DestroyTree(true);
			Application.loadedLevel = level;
			levelBuilder?.Invoke(level);
		}

		// Runs frames for the given seconds of unscaled time.
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) go.DestroyTree(true);
			objects.Clear();
			behaviours.Clear();
			toDestroy.Clear();
			levelToLoad = -1;
			fixedTime = 0;
			Application.loadedLevel = 0;
			Application.hasQuit = false;
			Time.time = 0;
			Time.timeScale = 1;
			Input.Reset();
			Debug.log.Clear();
			Random.generator = new System.Random(1);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		internal static double time;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static bool hasQuit { get; internal set; }

		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) => Engine.levelToLoad = index;
		public static void Quit() => hasQuit = true;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		static readonly HashSet<int> clicked = new HashSet<int>();

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		public static bool GetKeyDown(string name) => GetKeyDown(Enum.Parse<KeyCode>(name, true));
		public static bool GetMouseButtonDown(int button) => clicked.Contains(button);

		// Host: a key goes down (held, and down for the next frame) or up.
		public static void SetKey(KeyCode key, bool down)
		{
			if (!down) held.Remove(key);
			else if (held.Add(key)) pressed.Add(key);
		}

		// Host: a mouse button is clicked in the next frame.
		public static void Click(int button) => clicked.Add(button);

		internal static void EndFrame()
		{
			pressed.Clear();
			clicked.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			EndFrame();
		}
	}

	public static class Debug
	{
		// What was logged, for a host to read.
		public static readonly List<string> log = new List<string>();

		public static void Log(object message) => log.Add(message.ToString());
		public static void LogError(object message) => log.Add("Error: " + message);
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random(1);

		public static int Range(int min, int max) => generator.Next(min, max);
	}
}
