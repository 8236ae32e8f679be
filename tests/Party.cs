/*
 * Exercises the party mechanics in play: contextual help, the pause screen, walking and following,
 * and switching the current character. It also covers being caught by a keeper and the
 * scene-changing doors. The current character is the one tagged CurrentPlayer. Tests read that
 * tag, sorting orders, the CurrentCharacter portrait and the Lifes hearts to see what each action
 * did. Some objects, such as the keeper in Caught, are kept across Load.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Party : Play
{
	/// <summary>
	/// Child i of Lifes is a heart image whose sprite is named Life or LostLife.
	/// </summary>
	static Sprite Heart(int i) => Find("Lifes").transform.GetChild(i).GetComponent<Image>().sprite;

	[Fact]
	public void Help()
	{
		Levels.Register();
		Load(1);
		var game = GameController.gameControllerInstance;
		game.Help();
		Assert.True(Playing(game.gameObject));
		Assert.StartsWith("[Press 'Esc'", Message());
		// Lets the opening message run its 8 seconds before asking for hints.
		Engine.Run(8);
		// The expected opening of each successive hint, in order.
		string[] hints = { "I need to get out", "I should try to free my friend Snake", "I need something to break the glass", "Now I can break the glass",
			"We should try to free our friend Bear", "We need the key", "Now we can open the door", "My friend Rhino could", "Maybe we can use something",
			"I think Snake can go", "We could use the boxes", "We need more boxes", "Rhino broke the wall" };
		// Step i sets the State flag that moves Help on to hint i + 1; boxesThrown = 1 stands for
		// one throw.
		System.Action[] steps = { () => State.monkeyZoneFirstEscape = true, () => State.snakeVisited = true, () => State.hammerTaken = true,
			() => State.snakeAdded = true, () => State.bearVisited = true, () => State.bearZoneKeyTaken = true, () => State.bearAdded = true,
			() => State.rhinoVisited = true, () => State.wallBroken = true, () => State.warehouseDoorOpen = true, () => State.boxesThrown = 1,
			() => State.rhinoFreed = true };
		for (int i = 0; i < hints.Length; i++)
		{
			game.Help();
			Assert.StartsWith(hints[i], Message());
			// There is one step fewer than hints, so the last hint is shown with nothing run after
			// it.
			if (i < steps.Length) steps[i]();
			Engine.Run(5);
		}
	}

	[Fact]
	public void Pause()
	{
		Levels.Register();
		Load(1);
		Transform canvas = Find("Canvas").transform;
		GameObject pauseCanvas = Obj("PauseCanvas", canvas), button = Obj("MapButton", pauseCanvas.transform, "Button");
		button.AddComponent<Button>();
		GameObject back = Obj("BackPanel", canvas), quit = Obj("QuitPanel", canvas);
		var pause = Obj("Pause", canvas).AddComponent<PauseController>();
		pause.pauseCanvas = pauseCanvas;
		pause.backgroundImage = Obj("Map", pauseCanvas.transform);
		pause.backgroundImage.AddComponent<Image>();
		pause.controlsMapButtonText = button.AddComponent<Text>();
		pause.controlsImage = Levels.Art("Controls");
		pause.zooMapImage = Levels.Art("ZooMap");
		pause.clickSoundObject = Levels.Sound("Click", canvas);
		pause.backToMenuConfirmPanel = back;
		pause.quitConfirmPanel = quit;
		foreach (GameObject go in new[] { pauseCanvas, back, quit }) go.SetActive(false);

		Press(KeyCode.Escape);
		Assert.True(pauseCanvas.activeSelf);
		// Pausing freezes time by setting timeScale to 0.
		Assert.Equal(0, Time.timeScale);
		// Each toggle swaps the background between the controls and zoo map art and sets the
		// button text to offer the other one.
		pause.ToggleControlsMap();
		Assert.Equal("Controls", pause.backgroundImage.GetComponent<Image>().sprite.name);
		Assert.Equal("SHOW ZOO MAP", pause.controlsMapButtonText.text);
		pause.ToggleControlsMap();
		Assert.Equal("ZooMap", pause.backgroundImage.GetComponent<Image>().sprite.name);
		Assert.Equal("SHOW CONTROLS", pause.controlsMapButtonText.text);

		foreach (GameObject panel in new[] { back, quit })
		{
			// Either confirm panel disables the map button. While it is open, Escape does not
			// close the pause screen and Space does not open the bag. Cancelling hides the panel
			// and re-enables the button.
			if (panel == back) pause.TryBackToMenu(); else pause.TryQuit();
			Assert.True(panel.activeSelf);
			Assert.False(button.GetComponent<Button>().interactable);
			Press(KeyCode.Escape);
			Press(KeyCode.Space);
			Assert.True(pauseCanvas.activeSelf);
			Assert.False(Find("Stock Manager").GetComponent<StockController>().insideBag.activeSelf);
			if (panel == back) pause.CancelBackToMenu(); else pause.CancelQuit();
			Assert.False(panel.activeSelf);
			Assert.True(button.GetComponent<Button>().interactable);
		}
		Press(KeyCode.Escape);
		Assert.False(pauseCanvas.activeSelf);
		// Escape with no panel open closes the pause screen and restores timeScale 1.
		Assert.Equal(1, Time.timeScale);

		pause.Quit();
		Assert.True(Application.hasQuit);
		Press(KeyCode.Escape);
		pause.TryBackToMenu();
		State.hammerTaken = true;
		// Going back to the menu loads level 0 on the next frame and restores time. It also resets
		// the hammer and modal flags and removes the Game Manager and every Manager-tagged object.
		pause.BackToMenu();
		Engine.Frame();
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.False(State.hammerTaken || State.showingModalWindow);
		Assert.Null(Find("Game Manager"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Manager"));
	}

	[Fact]
	public void Walk()
	{
		Levels.Register();
		Load(1);
		GameObject monkey = Find("Monkey");
		Animator animator = monkey.GetComponent<Animator>();
		Input.SetKey(KeyCode.W, true);
		Engine.Run(0.2f);
		// Holding W for 0.2 s moves the monkey exactly one unit up and sets walkUp; switching to
		// the left arrow clears walkUp in the same frame.
		Assert.Equal(new Vector3(0, 1, 10), monkey.transform.position);
		Assert.True(animator.GetBool("walkUp"));
		Input.SetKey(KeyCode.W, false);
		Input.SetKey(KeyCode.LeftArrow, true);
		Engine.Frame();
		Assert.False(animator.GetBool("walkUp"));
		Assert.True(animator.GetBool("walkLeft"));
		Input.SetKey(KeyCode.LeftArrow, false);

		Vector3 start = monkey.transform.position;
		GameObject snake = Join("Snake", start);
		Engine.Run(0.5f);
		Input.SetKey(KeyCode.D, true);
		Engine.Run(0.2f);
		// A follower stays put for the first 0.2 s of the leader's walk, is walking right by 0.8
		// s, and is more than 2 units along by 1.3 s.
		Assert.Equal(start, snake.transform.position);
		Engine.Run(0.6f);
		Assert.True(snake.GetComponent<Animator>().GetBool("walkRight"));
		Engine.Run(0.5f);
		Assert.True(snake.transform.position.x > start.x + 2);

		GameObject bear = Join("Bear", start);
		Engine.Run(1.5f);
		// A second follower catches up in the same way.
		Assert.True(bear.transform.position.x > start.x + 2);

		Find("Player Manager").SendMessage("Follow", false);
		Engine.Run(0.6f);
		Vector3 stopped = bear.transform.position;
		Engine.Run(1);
		// With following off, followers stop within 0.6 s and then stay still.
		Assert.Equal(stopped, bear.transform.position);
	}

	[Fact]
	public void SwitchCharacter()
	{
		Level(() =>
		{
			Detector("Detector").AddComponent<DefaultDetector>().neededCharacter = "Snake(Clone)";
			Obj("Level").AddComponent<LevelController>();
		}, 1);
		GameObject monkey = Find("Monkey"), detector = Find("Detector"), camera = Find("Main Camera");
		// With the monkey alone, Q keeps it current.
		Press(KeyCode.Q);
		Assert.Equal("CurrentPlayer", monkey.tag);

		GameObject snake = Join("Snake", new Vector3(1, 0, 10)), bear = Join("Bear", new Vector3(2, 0, 10));
		snake.GetComponent<SpriteRenderer>().enabled = false;
		// A follower whose sprite is hidden blocks the switch.
		Press(KeyCode.Q);
		Assert.Equal("CurrentPlayer", monkey.tag);
		snake.GetComponent<SpriteRenderer>().enabled = true;
		Enter(detector, monkey);
		// The detector's indicator child shows only while Snake(Clone) is current.
		Assert.False(detector.transform.GetChild(0).gameObject.activeSelf);

		// Switching rotates roles and places: the snake takes the monkey's spot at x 0, the bear
		// the snake's at 1, and the monkey the bear's at 2. The current character draws at 7 and
		// the others at 6 and 5, and the camera follows the current one.
		Switch();
		Assert.Equal(("Player", "CurrentPlayer", "Player"), (monkey.tag, snake.tag, bear.tag));
		Assert.Equal(new Vector3(2, 0, 10), monkey.transform.position);
		Assert.Equal(new Vector3(0, 0, 10), snake.transform.position);
		Assert.Equal(new Vector3(1, 0, 10), bear.transform.position);
		Assert.Equal((5, 7, 6), (monkey.GetComponent<SpriteRenderer>().sortingOrder, snake.GetComponent<SpriteRenderer>().sortingOrder, bear.GetComponent<SpriteRenderer>().sortingOrder));
		Assert.True(camera.transform.parent == snake.transform);
		Assert.Equal("Snake", Find("CurrentCharacter").GetComponent<Image>().sprite.name);
		Assert.True(detector.transform.GetChild(0).gameObject.activeSelf);

		Input.Click(1);
		// A right click hands control to the bear within 0.3 s.
		Engine.Run(0.3f);
		Assert.Equal("CurrentPlayer", bear.tag);
		Assert.Equal("Bear", Find("CurrentCharacter").GetComponent<Image>().sprite.name);
		Assert.False(detector.transform.GetChild(0).gameObject.activeSelf);

		bear.GetComponent<SpriteRenderer>().sortingOrder = 2;
		Load(1);
		// Loading the level resets the current character's sorting order to 7.
		Assert.Equal(7, bear.GetComponent<SpriteRenderer>().sortingOrder);

		Input.SetKey(KeyCode.D, true);
		while (!monkey.GetComponent<Animator>().GetBool("walkRight")) Engine.Frame();
		Input.SetKey(KeyCode.D, false);
		Vector3 leader = bear.transform.position;
		Switch();
		// Switching during a walk puts the new leader where the old leader stood.
		At(leader, monkey);
	}

	[Fact]
	public void Caught()
	{
		Engine.RegisterLevels(n =>
		{
			Levels.Build(n);
			if (n == 3) Levels.Persistent();
		});
		Load(3);
		GameObject monkey = Find("Monkey"), snake = Join("Snake", new Vector3(2, 0, 10)), bear = Join("Bear", new Vector3(4, 0, 10));
		// Two switches make the bear current: monkey to snake, then snake to bear.
		Switch();
		Switch();
		GameObject boxes = Obj("Boxes"), box = Obj("Box", boxes.transform);
		box.AddComponent<SpriteRenderer>();
		box.AddComponent<BoxCollider2D>();
		box.AddComponent<Pickupable>().neededCharacterName = "Bear(Clone)";
		GameObject keeper = Obj("Keeper");
		keeper.AddComponent<Catch>();
		Object.DontDestroyOnLoad(keeper);
		Engine.Frame();
		Enter(box, bear);
		Press(KeyCode.E);
		Assert.True(box.transform.parent == bear.transform);

		Enter(keeper, bear);
		Enter(keeper, monkey);
		// A catch takes the last heart and drops the carried box back into Boxes. It makes the
		// monkey current at the origin and hides the followers; the next frame loads level 1, and
		// the one after shows them again.
		Assert.Equal(("Life", "LostLife"), (Heart(1).name, Heart(2).name));
		Assert.True(box.transform.parent == boxes.transform);
		Assert.Equal("CurrentPlayer", monkey.tag);
		Assert.Equal(new Vector3(0, 0, 10), monkey.transform.position);
		Assert.False(bear.GetComponent<SpriteRenderer>().enabled || snake.GetComponent<SpriteRenderer>().enabled);
		Engine.Frame();
		Assert.Equal(1, Application.loadedLevel);
		Engine.Frame();
		Assert.True(bear.GetComponent<SpriteRenderer>().enabled && snake.GetComponent<SpriteRenderer>().enabled);

		Engine.Run(4);
		// Four seconds later, a second catch takes heart 1.
		Enter(keeper, monkey);
		Assert.Equal("LostLife", Heart(1).name);
		Load(3);
		Engine.Run(4);
		State.hammerTaken = true;
		// The third catch shows the lose panel, plays its sound and makes the fader opaque. About
		// 3 seconds later level 1 loads with State reset, all three hearts back and the monkey
		// portrait shown.
		Enter(keeper, monkey);
		GameObject lose = GameController.gameControllerInstance.losePanel;
		Assert.True(lose.activeSelf);
		Assert.True(Playing(GameController.gameControllerInstance.loseSoundObject));
		Assert.Equal(1, Find("Fader").GetComponent<Image>().alpha);
		Engine.Run(2.9f);
		Assert.Equal(3, Application.loadedLevel);
		Engine.Run(0.2f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(State.hammerTaken || lose.activeSelf);
		Assert.Equal(3, Find("Lifes").transform.childCount);
		Assert.Equal("Life", Heart(0).name);
		Assert.Equal("Life", Heart(2).name);
		Assert.Equal("Monkey", Find("CurrentCharacter").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void SceneDoors()
	{
		Engine.RegisterLevels(n =>
		{
			Obj("Door").AddComponent<ChangeScene>().level = 3;
			Obj("Direct").AddComponent<ChangeSceneDirect>().level = 4;
			var one = Obj("SnakeDoor").AddComponent<ChangeSceneJustOneCharacter>();
			one.level = 3;
			one.needCharacterName = "Snake(Clone)";
			Detector("Detector").AddComponent<DefaultDetector>().neededCharacter = "Snake(Clone)";
			Obj("Alert").AddComponent<ChangeSceneAlert>();
			Levels.Persistent();
		});
		Load(2);
		GameObject monkey = Find("Monkey"), snake = Join("Snake", new Vector3(1, 0, 10));
		GameObject keeper = Obj("ZookeeperFixedRoute");
		keeper.AddComponent<Animator>();
		var route = keeper.AddComponent<FixedRoute>();
		route.pointsRoute = new[] { Obj("Point") };
		route.speed = 2;
		GameObject box = Obj("Box", null, "Pickupable");
		box.AddComponent<SpriteRenderer>();
		box.AddComponent<Pickupable>();
		box.AddComponent<BoxesController>();
		Engine.Run(0.5f);
		Enter(Find("Door"), snake);
		Engine.Frame();
		// The snake is not current, so its entry leaves the level unchanged.
		Assert.Equal(2, Application.loadedLevel);
		Enter(Find("Door"), monkey);
		// Leaving through the door stores the fixed-route keeper's current position in
		// zookeeperFixedState.
		Assert.Equal(keeper.transform.position, State.zookeeperFixedState.getPosition());
		Assert.NotEqual(new Vector3(88, 25, 10), keeper.transform.position);
		Engine.Run(0.04f);
		Assert.Equal(3, Application.loadedLevel);
		// The box's sprite is hidden once the level changes.
		Assert.False(box.GetComponent<SpriteRenderer>().enabled);

		Enter(Find("Direct"), monkey);
		Engine.Run(0.04f);
		Assert.Equal(4, Application.loadedLevel);
		Enter(Find("SnakeDoor"), monkey);
		Switch();
		// The one-character door ignores the monkey; after switching, the snake's entry hides the
		// monkey and loads level 3.
		Assert.Equal(4, Application.loadedLevel);
		Enter(Find("SnakeDoor"), snake);
		Assert.False(monkey.GetComponent<SpriteRenderer>().enabled);
		Engine.Run(0.04f);
		Assert.Equal(3, Application.loadedLevel);
		Press(KeyCode.Q);
		// After arriving, Q leaves the snake current.
		Assert.Equal("CurrentPlayer", snake.tag);
		Enter(Find("Detector"), snake);
		Assert.True(Find("Detector").transform.GetChild(0).gameObject.activeSelf);
	}
}
