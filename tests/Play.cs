using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared stand-in and a reset State.
public abstract class Play
{
	protected Play()
	{
		Engine.Reset();
		State.Reset();
	}

	protected static GameObject Obj(string name, Transform parent = null, string tag = "Untagged") => Levels.Obj(name, parent, tag);

	protected static GameObject Find(string name) => GameObject.Find(name);

	// Registers a level of these objects beside the persistent ones, and loads it; other levels are empty.
	protected static void Level(System.Action build, int level = 2)
	{
		Engine.RegisterLevels(n =>
		{
			if (n != level) return;
			build();
			Levels.Persistent();
		});
		Load(level);
	}

	// A Detector-tagged object with its hidden indicator as child 0.
	protected static GameObject Detector(string name, Transform parent = null)
	{
		GameObject detector = Obj(name, parent, "Detector");
		Obj("Indicator", detector.transform).SetActive(false);
		return detector;
	}

	protected static SpriteRenderer Renderer(GameObject go) => go.GetComponent<SpriteRenderer>();

	protected static bool Playing(GameObject go) => go.GetComponent<AudioSource>().isPlaying;

	// Switches to the next character and waits for the party to change places.
	protected static void Switch()
	{
		Press(KeyCode.Q);
		Engine.Run(0.3f);
	}

	protected static StockController Stock => Find("Stock Manager").GetComponent<StockController>();

	// Loads a level: it is built at the end of the first frame and starts in the second.
	protected static void Load(int level)
	{
		Application.LoadLevel(level);
		Engine.Frame();
		Engine.Frame();
	}

	// A key down for one frame, then up for another.
	protected static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Frame();
		Input.SetKey(key, false);
		Engine.Frame();
	}

	// An animal that joins the party as AddSnake and BearZoneDoor add it.
	protected static GameObject Join(string name, Vector3 at)
	{
		GameObject animal = (GameObject)Object.Instantiate(Engine.Prefab(Levels.Animal(name, null, "Player")), at, Quaternion.identity);
		animal.transform.parent = Find("Player Manager").transform;
		return animal;
	}

	protected static void At(Vector3 expected, GameObject go) => Assert.True((go.transform.position - expected).magnitude < 1e-3, go.name + " at " + go.transform.position);

	protected static void Enter(GameObject zone, GameObject who) => zone.SendMessage("OnTriggerEnter2D", who.GetComponent<Collider2D>());

	protected static void Exit(GameObject zone, GameObject who) => zone.SendMessage("OnTriggerExit2D", who.GetComponent<Collider2D>());

	protected static string Message() => Levels.Message();
}
