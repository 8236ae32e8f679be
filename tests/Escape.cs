/*
 * xUnit tests for the warehouse and rhino part of the game. Each test builds a small level, either
 * through the Play base class or through its own builder. It then drives the scripts with trigger
 * messages, key presses, frames and reloads, and asserts on renderers, sounds, messages, the
 * loaded level and the flags in State. Most tests reload a level midway to check that what State
 * remembers is rebuilt on the new objects. Scene objects are looked up again after Load, because
 * the old ones were destroyed with the level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Escape : Play
{
	/// <summary>
	/// The wall breaks only for the monkey holding the hammer and plays its sound once. After a
	/// reload it starts broken, so the snake can go through the hole to level 6.
	/// </summary>
	[Fact]
	public void WarehouseWall()
	{
		Level(() =>
		{
			GameObject wall = Detector("Wall");
			wall.AddComponent<SpriteRenderer>().enabled = false;
			wall.AddComponent<AudioSource>();
			wall.AddComponent<BreakWall>().neededCharacter = "Monkey";
			var hole = wall.AddComponent<HoleEnabled>();
			// This is the name Instantiate gives a copy of an object named Snake; the joined snake
			// is expected to carry it.
			hole.neededCharacter = "Snake(Clone)";
			hole.warehouseLevel = 6;
		});
		GameObject wall = Find("Wall"), monkey = Find("Monkey"), snake = Join("Snake", new Vector3(1, 0, 10));
		Enter(wall, monkey);
		Press(KeyCode.E);
		// Without State.hammerTaken, the E press changes nothing.
		Assert.False(Renderer(wall).enabled || State.wallBroken);
		State.hammerTaken = true;
		Press(KeyCode.E);
		Assert.True(Renderer(wall).enabled && State.wallBroken && Playing(wall));
		wall.GetComponent<AudioSource>().Stop();
		// A second E on the broken wall must not start the sound again, and the level stays 2.
		Press(KeyCode.E);
		Assert.False(Playing(wall));
		Assert.Equal(2, Application.loadedLevel);

		// With the snake as current player, E hides the monkey and Q takes the hole to level 6,
		// leaving the snake as CurrentPlayer.
		Switch();
		Press(KeyCode.E);
		Assert.False(Renderer(monkey).enabled);
		Press(KeyCode.Q);
		Assert.Equal(6, Application.loadedLevel);
		Assert.Equal("CurrentPlayer", snake.tag);
		Load(2);
		// The rebuilt level shows the wall already broken, and one E from the snake loads level 6
		// without the Q step.
		Assert.True(Renderer(Find("Wall")).enabled);
		Enter(Find("Wall"), snake);
		Press(KeyCode.E);
		Assert.Equal(6, Application.loadedLevel);
	}

	/// <summary>
	/// From outside, the door shows a timed message on each entry. Once the monkey opens it from
	/// inside, the outside trigger loads level 6, and a reload keeps the door open.
	/// </summary>
	[Fact]
	public void WarehouseDoor()
	{
		Level(() =>
		{
			var inside = Obj("Inside").AddComponent<OpenDoor>();
			inside.doorZone = Obj("DoorZone");
			Obj("Way", inside.doorZone.transform).SetActive(false);
			inside.warehouseShadow = Obj("Shadow");
			inside.warehouseShadow.AddComponent<SpriteRenderer>();
			inside.openedDoorShadow = Levels.Art("Open");
			Obj("Outside").AddComponent<WarehouseDoor>().warehouseLevel = 6;
		});
		Engine.Run(8);
		GameObject monkey = Find("Monkey"), outside = Find("Outside");
		// The door zone starts inactive, so Find returns null for it.
		Assert.Null(Find("DoorZone"));
		Enter(outside, monkey);
		Engine.Frame();
		Assert.Equal("This door is closed", Message());
		// The message is gone within 2.1 s; leaving and re-entering shows it again.
		Engine.Run(2.1f);
		Assert.Null(Message());
		Exit(outside, monkey);
		Enter(outside, monkey);
		Engine.Frame();
		Assert.Equal("This door is closed", Message());
		Exit(outside, monkey);

		Enter(Find("Inside"), monkey);
		Press(KeyCode.E);
		Assert.True(Find("Way") && State.warehouseDoorOpen);
		Assert.Equal("Open", Renderer(Find("Shadow")).sprite.name);
		// The inside trigger is removed once used and is still gone after the reload.
		Assert.Null(Find("Inside"));
		Load(2);
		Assert.True(Find("Way"));
		Assert.Null(Find("Inside"));
		Enter(Find("Outside"), monkey);
		// Two frames of 0.02 s are enough for the open door to load the warehouse.
		Engine.Run(0.04f);
		Assert.Equal(6, Application.loadedLevel);
	}

	static GameObject Box(string name, Transform parent)
	{
		GameObject box = Obj(name, parent, "Pickupable");
		box.AddComponent<SpriteRenderer>();
		box.AddComponent<BoxCollider2D>();
		box.AddComponent<Pickupable>().neededCharacterName = "Monkey";
		return box;
	}

	[Fact]
	public void Boxes()
	{
		// Every level gets the alert and the persistent managers; only level 6 gets the boxes, so
		// level 3 has none of its own.
		Engine.RegisterLevels(n =>
		{
			if (n == 6)
			{
				GameObject boxes = Obj("Boxes");
				Box("Box1", boxes.transform);
				Box("Box2", boxes.transform);
				boxes.AddComponent<BoxesController>();
			}
			Obj("Alert").AddComponent<ChangeSceneAlert>();
			Levels.Persistent();
		});
		Load(6);
		GameObject monkey = Find("Monkey"), box = Find("Box1"), other = Find("Box2"), snake = Join("Snake", new Vector3(1, 0, 10));
		Enter(box, monkey);
		Press(KeyCode.E);
		// A picked box becomes the monkey's child with its collider off, and order 8 draws it
		// above the monkey's 7. Dropping it restores the Boxes parent, the collider and order 4.
		Assert.True(box.transform.parent == monkey.transform && State.bearHasABox);
		Assert.Equal((false, 8), (box.GetComponent<Collider2D>().enabled, Renderer(box).sortingOrder));
		// Q does not switch characters while a box is carried, so the monkey stays CurrentPlayer.
		Press(KeyCode.Q);
		Assert.Equal("CurrentPlayer", monkey.tag);
		Press(KeyCode.E);
		Assert.True(box.transform.parent == Find("Boxes").transform && !State.bearHasABox);
		Assert.Equal((true, 4), (box.GetComponent<Collider2D>().enabled, Renderer(box).sortingOrder));
		Switch();
		Assert.Equal("CurrentPlayer", snake.tag);
		Switch();

		// The box is carried into level 3, where the test expects it drawn and the other box
		// hidden with its collider off. After it is dropped there and level 6 is loaded, the other
		// box shows, the dropped one is hidden, and exactly two Pickupable objects are found.
		Press(KeyCode.E);
		Load(3);
		Assert.True(Renderer(box).enabled);
		Assert.False(Renderer(other).enabled || other.GetComponent<Collider2D>().enabled);
		Press(KeyCode.E);
		Load(6);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Pickupable").Length);
		Assert.True(Renderer(other).enabled && other.GetComponent<Collider2D>().enabled);
		Assert.False(Renderer(box).enabled);
	}

	/// <summary>
	/// Five stair steps start hidden, the wall's gap inactive and the rhino's animator off.
	/// </summary>
	static void RhinoZone()
	{
		var zone = Obj("ThrowZone").AddComponent<ThrowZone>();
		zone.gameObject.AddComponent<SpriteRenderer>();
		zone.throwZone = Obj("Stair");
		for (int i = 0; i < 5; i++) Obj("Step", zone.throwZone.transform).AddComponent<SpriteRenderer>().enabled = false;
		Obj("VICTORY").AddComponent<SpriteRenderer>().enabled = false;
		Find("VICTORY").AddComponent<Victory>();
		GameObject wall = Obj("Wall");
		wall.AddComponent<SpriteRenderer>();
		wall.AddComponent<AudioSource>();
		wall.AddComponent<BoxCollider2D>();
		Obj("Gap", wall.transform).SetActive(false);
		wall.AddComponent<WallBrokenController>().wallBroken = Levels.Art("Broken");
		var rhino = Obj("Rhino").AddComponent<RhinoEscapeEvent>();
		rhino.gameObject.AddComponent<SpriteRenderer>();
		rhino.gameObject.AddComponent<AudioSource>();
		rhino.gameObject.AddComponent<Animator>().enabled = false;
		rhino.wall = wall;
		rhino.brokenWall = Levels.Art("Broken");
	}

	static bool Step(int i) => Renderer(Find("Stair").transform.GetChild(i).gameObject).enabled;

	[Fact]
	public void StairForRhino()
	{
		Level(RhinoZone, 4);
		GameObject monkey = Find("Monkey"), zone = Find("ThrowZone"), rhino = Find("Rhino");
		Assert.Null(Find("Gap"));
		Enter(zone, monkey);
		Assert.False(Renderer(zone).enabled || Step(0));
		// Each pass gives the monkey a box and sets State.bearHasABox, then runs a frame so the
		// zone shows. Entering the zone throws the box: step i appears and State.boxesThrown
		// becomes i + 1.
		for (int i = 0; i < 5; i++)
		{
			Obj("Box", monkey.transform);
			State.bearHasABox = true;
			Engine.Frame();
			Assert.True(Renderer(zone).enabled);
			Enter(zone, monkey);
			Assert.Equal((true, i + 1), (Step(i), State.boxesThrown));
			// After two throws, a reload must rebuild steps 0 and 1 only; the zone and rhino are
			// looked up again.
			if (i == 1)
			{
				Load(4);
				Assert.True(Step(0) && Step(1) && !Step(2));
				zone = Find("ThrowZone");
				rhino = Find("Rhino");
			}
		}
		// The fifth throw frees the rhino: VICTORY is drawn, the rhino animates and plays, and the
		// zone is gone by the next frame.
		Assert.True(State.rhinoFreed && Renderer(Find("VICTORY")).enabled);
		Assert.True(rhino.GetComponent<Animator>().enabled && Playing(rhino));
		Engine.Frame();
		Assert.Null(Find("ThrowZone"));

		// The animation events are sent by hand. ChangeRhinoOrder sets order 3, BreakWall breaks
		// the wall with sound and shows the gap, and AnimationEnd hides and silences the rhino.
		rhino.SendMessage("ChangeRhinoOrder");
		Assert.Equal(3, Renderer(rhino).sortingOrder);
		rhino.SendMessage("BreakWall");
		GameObject wall = Find("Wall");
		Assert.True(Playing(wall) && Find("Gap"));
		Assert.Equal((false, "Broken"), (wall.GetComponent<Collider2D>().enabled, Renderer(wall).sprite.name));
		rhino.SendMessage("AnimationEnd");
		Assert.False(Renderer(rhino).enabled || Playing(rhino));

		// A reload keeps the rhino gone, and keeps the wall, gap and VICTORY as the escape left
		// them.
		Load(4);
		Assert.Null(Find("Rhino"));
		Assert.Equal((false, "Broken"), (Find("Wall").GetComponent<Collider2D>().enabled, Renderer(Find("Wall")).sprite.name));
		Assert.True(Renderer(Find("VICTORY")).enabled && Find("Gap"));
	}

	/// <summary>
	/// VICTORY wins only once State.rhinoFreed is set: the win panel and sound come on. Level 7
	/// loads between 2.9 s (145 frames) and 3.1 s, with State reset and every Manager-tagged object
	/// destroyed.
	/// </summary>
	[Fact]
	public void Win()
	{
		Level(() => Obj("VICTORY").AddComponent<Victory>().gameObject.AddComponent<SpriteRenderer>());
		GameController game = GameController.gameControllerInstance;
		Enter(Find("VICTORY"), Find("Monkey"));
		Assert.False(game.winPanel.activeSelf);
		State.rhinoFreed = true;
		Enter(Find("VICTORY"), Find("Monkey"));
		Assert.True(game.winPanel.activeSelf && Playing(game.winSoundObject));
		// The stub's alpha is the last CrossFadeAlpha target, so 1 means no fade to a lower alpha
		// was asked for yet.
		Assert.Equal(1, Find("Fader").GetComponent<Image>().alpha);
		Engine.Run(2.9f);
		Assert.Equal(2, Application.loadedLevel);
		Engine.Run(0.2f);
		Assert.Equal(7, Application.loadedLevel);
		Assert.False(State.rhinoFreed);
		Assert.Null(Find("Game Manager"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Manager"));
	}

	[Fact]
	public void Credits()
	{
		// Only level 7 gets objects, and no persistent managers.
		Engine.RegisterLevels(n =>
		{
			if (n != 7) return;
			Obj("Credits Manager").AddComponent<CreditsController>().clickSoundObject = Levels.Sound("Click");
			Obj("CreditsText").AddComponent<AnimationEnd>();
		});
		Load(7);
		// Both the animation event and the skip only request level 0, so a frame runs before each
		// check.
		Find("CreditsText").SendMessage("AnimationEndEvent");
		Engine.Frame();
		Assert.Equal(0, Application.loadedLevel);
		Load(7);
		Find("Credits Manager").GetComponent<CreditsController>().SkipCredits();
		Assert.True(Playing(Find("Click")));
		Engine.Frame();
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void RhinoVisit()
	{
		// Entering first shows a prompt. Within 9 s the rhino message replaces it,
		// State.rhinoVisited is set and the trigger is destroyed, and it stays destroyed after a
		// reload. Once the flag is cleared, a reload rebuilds the trigger and entering shows the
		// rhino message at once.
		Level(() => Obj("RhinoVisit").AddComponent<RhinoVisit>());
		GameObject monkey = Find("Monkey");
		Enter(Find("RhinoVisit"), monkey);
		Assert.StartsWith("[Press", Message());
		Engine.Run(9);
		Assert.StartsWith("My friend Rhino", Message());
		Assert.True(State.rhinoVisited);
		Assert.Null(Find("RhinoVisit"));
		Load(2);
		Assert.Null(Find("RhinoVisit"));

		State.rhinoVisited = false;
		Engine.Run(4);
		Load(2);
		Enter(Find("RhinoVisit"), monkey);
		Assert.StartsWith("My friend Rhino", Message());
	}
}
