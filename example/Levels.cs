using UnityEngine;
using UnityEngine.UI;

// The host's part: builds in code the objects that each level's scene would hold, with the names,
// tags, children and fields that the scripts look up. Children come before the scripts that use
// them, as in a scene file.
public static class Levels
{
	public static void Register() => Engine.RegisterLevels(Build);

	public static void Build(int level)
	{
		if (level == 0) Menu();
		if (level == 1)
		{
			MonkeyZone();
			Persistent();
		}
	}

	/// <summary>
	/// SetParent keeps the world position, so the child stays at the world origin, not at its
	/// parent's position. It also moves the child into the parent's scene, so a child of a prefab
	/// is a prefab too.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.SetParent(parent);
		return go;
	}

	// A blank sprite that stands for the missing art.
	public static Sprite Art(string name) => new Sprite { name = name };

	// The message panel's text while it shows one, else null.
	public static string Message()
	{
		GameObject panel = GameObject.Find("MessagePanel");
		// Find sees only active scene objects, so a missing or inactive panel gives null. Child 2
		// is Message, added after Background and Portrait in Persistent.
		return panel && panel.GetComponent<MessagePanelController>().ShowingMessage() ? panel.transform.GetChild(2).GetComponent<Text>().text : null;
	}

	public static GameObject Sound(string name, Transform parent = null)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<AudioSource>();
		return go;
	}

	/// <summary>
	/// The CircleCollider2D is what a host hands to a trigger as the animal's Collider2D, as
	/// Program does with the monkey.
	/// </summary>
	public static GameObject Animal(string name, Transform parent, string tag)
	{
		GameObject animal = Obj(name, parent, tag);
		animal.AddComponent<SpriteRenderer>();
		animal.AddComponent<Animator>();
		animal.AddComponent<Rigidbody2D>();
		animal.AddComponent<CircleCollider2D>();
		return animal;
	}

	public static void Menu()
	{
		GameObject menu = Obj("Menu");
		menu.AddComponent<MenuController>().clickSoundObject = Sound("ClickSound", menu.transform);
	}

	// Game Manager, Player Manager and Stock Manager: every level holds them, and the copies
	// that a later load makes destroy themselves. Returns the Game Manager.
	public static GameObject Persistent()
	{
		GameObject game = Obj("Game Manager");
		game.AddComponent<AudioSource>();
		Transform canvas = Obj("Canvas", game.transform).transform;

		GameObject hearts = Obj("Lifes", canvas);
		var lifes = hearts.AddComponent<LifesUIController>();
		lifes.life = Art("Life");
		lifes.lostLife = Art("LostLife");
		// Engine.Prefab takes the heart out of the scene, so Find never returns it and its scripts
		// don't run. The Image added next lands on the prefab, and since Instantiate copies public
		// fields, each copy starts with the Life sprite.
		lifes.heartPrefab = Engine.Prefab(Obj("Heart"));
		lifes.heartPrefab.AddComponent<Image>().sprite = lifes.life;

		GameObject panel = Obj("MessagePanel", canvas);
		panel.AddComponent<Image>();
		foreach (string part in new[] { "Background", "Portrait" }) Obj(part, panel.transform).AddComponent<Image>();
		Obj("Message", panel.transform).AddComponent<Text>();
		panel.AddComponent<MessagePanelController>().characterSprites = new[] { Art("MonkeyHead"), Art("SnakeHead"), Art("InfoImage") };

		var current = Obj("CurrentCharacter", canvas).AddComponent<CurrentCharacterImage>();
		current.gameObject.AddComponent<Image>();
		current.monkey = Art("Monkey");
		current.snake = Art("Snake");
		current.bear = Art("Bear");
		GameObject fader = Obj("Fader", canvas);
		fader.AddComponent<Image>();
		fader.AddComponent<Fade>();

		// Both panels start inactive and so are hidden from Find; the Win test expects winPanel to
		// become active.
		GameObject win = Obj("WinPanel", canvas), lose = Obj("LosePanel", canvas);
		win.SetActive(false);
		lose.SetActive(false);
		GameObject winSound = Sound("WinSound", game.transform), loseSound = Sound("LoseSound", game.transform);
		var controller = game.AddComponent<GameController>();
		controller.lifePanel = hearts;
		controller.messagePanel = panel;
		controller.winPanel = win;
		controller.losePanel = lose;
		controller.winSoundObject = winSound;
		controller.loseSoundObject = loseSound;

		// Tagged Manager like Stock Manager; the Win test expects no object with this tag once the
		// credits level loads.
		GameObject players = Obj("Player Manager", null, "Manager");
		// The monkey starts as CurrentPlayer at z 10, the depth the tests also give the joined
		// snake. Order 7 puts it under a carried box, which the Boxes test expects at 8. The
		// camera child moves with it, since a child's position adds its parent's.
		GameObject monkey = Animal("Monkey", players.transform, "CurrentPlayer");
		monkey.transform.localPosition = new Vector3(0, 0, 10);
		monkey.GetComponent<SpriteRenderer>().sortingOrder = 7;
		var camera = Obj("Main Camera", monkey.transform, "MainCamera").AddComponent<Camera>();
		var player = players.AddComponent<PlayerController>();
		player.playerCamera = camera;
		player.speed = 5;
		player.distance = 1.5f;
		player.followOffset = 0.5f;
		player.updateOldPositionFrequency = 0.5f;

		GameObject stock = Obj("Stock Manager", null, "Manager");
		GameObject bag = Obj("Bag", stock.transform);
		GameObject row = Engine.Prefab(Obj("ItemRow"));
		Obj("Name", row.transform).AddComponent<Text>();
		Obj("Icon", row.transform).AddComponent<Image>();
		Obj("Amount", row.transform).AddComponent<Text>();
		row.AddComponent<ItemUIController>();
		GameObject content = Obj("Content", bag.transform);
		var stockController = stock.AddComponent<StockController>();
		stockController.insideBag = bag;
		stockController.contentPanel = content;
		stockController.itemUIPrefab = row;
		return game;
	}

	public static void MonkeyZone()
	{
		GameObject swing = Obj("Swing");
		swing.AddComponent<SpriteRenderer>();
		GameObject spot = Obj("SwingSpot", swing.transform, "Detector");
		Obj("Indicator", spot.transform).SetActive(false);
		var monkeySwing = spot.AddComponent<MonkeySwing>();
		monkeySwing.neededCharacter = "Monkey";
		monkeySwing.monkeySwinging = Obj("MonkeySwinging");
		monkeySwing.monkeySwinging.AddComponent<SwingController>();
		monkeySwing.monkeyGoingOut = monkeySwing.exitPosition = Obj("MonkeyGoingOut");
		Obj("Level").AddComponent<LevelController>();
		Obj("Restore").AddComponent<RestoreAllCharacters>();
		Obj("Alert").AddComponent<ChangeSceneAlert>();
	}
}
