/*
 * Tests story steps end to end: each builds level 2 through Level, enters trigger zones with
 * Enter, presses E, Space or Q, and checks State flags, stock rows and sprites. State changes made
 * during a test survive Load(2), so several tests reload the level to prove a taken item or broken
 * object stays that way. Play's constructor resets State, so nothing carries between tests.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Story : Play
{
	/// <summary>
	/// Reads the text of child `part` in the i-th stock row. Part 0 is the name and part 2 the
	/// count; part 1 holds the item's Image.
	/// </summary>
	static string Row(int i, int part) => Stock.contentPanel.transform.GetChild(i).GetChild(part).GetComponent<Text>().text;

	[Fact]
	public void Hammer()
	{
		Level(() =>
		{
			GameObject toolbox = Obj("Toolbox");
			toolbox.AddComponent<SpriteRenderer>();
			toolbox.AddComponent<AudioSource>();
			Obj("Hammer", toolbox.transform);
			var take = toolbox.AddComponent<TakeHammer>();
			take.hammer = Levels.Art("Hammer");
			take.toolboxWithOutHammer = Levels.Art("Empty");
		});
		GameObject box = Find("Toolbox");
		// E before Monkey enters the toolbox trigger must not give the hammer.
		Press(KeyCode.E);
		Assert.False(Stock.HasItem("Hammer"));
		Enter(box, Find("Monkey"));
		Press(KeyCode.E);
		Assert.True(State.hammerTaken && Playing(box));
		Assert.Equal(("Hammer", "1"), (Row(0, 0), Row(0, 2)));
		Assert.Equal("Hammer", Stock.contentPanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite.name);
		Assert.Equal(("Empty", 0), (Renderer(box).sprite.name, box.transform.childCount));
		// Reloading rebuilds the toolbox with its Hammer child and default sprite, so the empty
		// state must come from State.hammerTaken.
		Load(2);
		box = Find("Toolbox");
		Assert.Equal(("Empty", 0), (Renderer(box).sprite.name, box.transform.childCount));
	}

	/// <summary>
	/// After Stock.GetItemList("Asker"), the test reads the stock list from this receiver's items.
	/// </summary>
	class Asker : MonoBehaviour
	{
		public List<ItemUI> items;

		void SetItemList(List<ItemUI> items) => this.items = items;
	}

	[Fact]
	public void Bag()
	{
		Level(() =>
		{
			GameObject banana = Obj("Banana");
			banana.AddComponent<SpriteRenderer>().sprite = Levels.Art("Banana");
			var takable = banana.AddComponent<Takable>();
			takable.itemName = "Banana";
			takable.ammount = 2;
		});
		GameObject bag = Stock.insideBag;
		Press(KeyCode.Space);
		Assert.True(bag.activeSelf);
		// Space toggles the bag, so this second press closes it; the third press, with
		// showingModalWindow set, must not reopen it.
		Press(KeyCode.Space);
		State.showingModalWindow = true;
		Press(KeyCode.Space);
		Assert.False(bag.activeSelf);

		Stock.AddItem(new ItemUI("Key", null, 1));
		// A second Key merges into the first row, making its count 2 rather than adding a row.
		Stock.AddItem(new ItemUI("Key", null, 1));
		Enter(Find("Banana"), Find("Monkey"));
		Press(KeyCode.E);
		Assert.Null(Find("Banana"));
		Assert.Equal(("Key", "2", "Banana", "2"), (Row(0, 0), Row(0, 2), Row(1, 0), Row(1, 2)));
		// The ItemUI passed has amount 0, yet the count drops from 2 to 1, so each call removes
		// one.
		Assert.True(Stock.RemoveItem(new ItemUI("Key", null, 0)));
		Assert.Equal("1", Row(0, 2));
		Assert.True(Stock.RemoveItem(new ItemUI("Key", null, 0)));
		// A frame passes before counting children, so the emptied Key row is gone and Banana moves
		// to row 0.
		Engine.Frame();
		Assert.False(Stock.HasItem("Key") || Stock.RemoveItem(new ItemUI("Key", null, 0)));
		Assert.Equal(("Banana", 1), (Row(0, 0), Stock.contentPanel.transform.childCount));

		var asker = Obj("Asker").AddComponent<Asker>();
		Stock.GetItemList("Asker");
		Assert.Equal("Banana", Assert.Single(asker.items).GetName());
	}

	static void SnakeTank()
	{
		GameObject tank = Obj("Tank");
		tank.AddComponent<SpriteRenderer>();
		GameObject spot = Detector("SnakeSpot", tank.transform);
		spot.AddComponent<CircleCollider2D>();
		spot.AddComponent<AudioSource>();
		var add = spot.AddComponent<AddSnake>();
		// Glass is a root object rather than a child of Tank, so it survives Tank's destruction.
		add.glass = Obj("Glass");
		add.glass.AddComponent<SpriteRenderer>();
		add.brokenGlass = Levels.Art("Broken");
		add.snakePrefab = Engine.Prefab(Levels.Animal("Snake", null, "Player"));
	}

	[Fact]
	public void FreeTheSnake()
	{
		Level(SnakeTank);
		Engine.Run(8);
		GameObject spot = Find("SnakeSpot"), monkey = Find("Monkey");
		// The snake must appear exactly here, at the monkey's position.
		monkey.transform.position = new Vector3(1, 2, 10);
		Enter(spot, monkey);
		Press(KeyCode.E);
		Assert.Equal("I need something to break this glass", Message());
		Assert.True(State.snakeVisited);
		Assert.Null(Find("Snake(Clone)"));

		// Only the flag is set; Stock holds no hammer, so AddSnake checks State alone.
		State.hammerTaken = true;
		Press(KeyCode.E);
		Assert.Equal("Broken", Renderer(Find("Glass")).sprite.name);
		GameObject snake = Find("Snake(Clone)");
		Assert.True(snake.transform.parent == Find("Player Manager").transform && State.snakeAdded);
		At(new Vector3(1, 2, 10), snake);
		// Tank is hidden and the spot's collider is disabled at once, but Tank is destroyed only
		// after the 1.5 seconds run next.
		Assert.False(Renderer(Find("Tank")).enabled || spot.GetComponent<Collider2D>().enabled);
		Engine.Run(1.5f);
		Assert.Null(Find("Tank"));
		Load(2);
		Assert.Equal("Broken", Renderer(Find("Glass")).sprite.name);
		Assert.Null(Find("Tank"));
	}

	[Fact]
	public void BearKey()
	{
		Level(() =>
		{
			GameObject key = Detector("Key");
			key.AddComponent<SpriteRenderer>().sprite = Levels.Art("KeySprite");
			key.AddComponent<CircleCollider2D>();
			key.AddComponent<AudioSource>();
			// "Snake(Clone)" is the name Instantiate gives the animal that Join creates.
			key.AddComponent<TakeObject>().neededCharacter = "Snake(Clone)";
		});
		GameObject key = Find("Key"), snake = Join("Snake", new Vector3(1, 0, 10));
		Enter(key, Find("Monkey"));
		Press(KeyCode.E);
		Assert.False(Stock.HasItem("BearKey"));
		// Q makes the snake the active character, so the next E takes the key.
		Switch();
		Press(KeyCode.E);
		Assert.True(Stock.HasItem("BearKey") && State.bearZoneKeyTaken);
		Assert.False(Renderer(key).enabled || key.GetComponent<Collider2D>().enabled);
		Engine.Run(1.5f);
		Assert.Null(Find("Key"));
		Load(2);
		Assert.Null(Find("Key"));
	}

	[Fact]
	public void FreeTheBear()
	{
		Level(() =>
		{
			var door = Detector("BearDoor").AddComponent<BearZoneDoor>();
			door.neededCharacter = "Monkey";
			door.door = Obj("Door");
			door.doorShadow = Obj("Shadow");
			door.door.AddComponent<SpriteRenderer>();
			door.doorShadow.AddComponent<SpriteRenderer>();
			door.openedDoor = Levels.Art("Open");
			door.openedDoorShadow = Levels.Art("OpenShadow");
			door.bearPrefab = Engine.Prefab(Levels.Animal("Bear", null, "Player"));
		});
		Engine.Run(8);
		Enter(Find("BearDoor"), Find("Monkey"));
		Press(KeyCode.E);
		Assert.StartsWith("I need the key", Message());
		Assert.True(State.bearVisited);
		// With the flag set, the next E opens the door without any key in Stock.
		State.bearZoneKeyTaken = true;
		Press(KeyCode.E);
		Assert.Equal(("Open", "OpenShadow"), (Renderer(Find("Door")).sprite.name, Renderer(Find("Shadow")).sprite.name));
		Assert.True(Find("Bear(Clone)").transform.parent == Find("Player Manager").transform && State.bearAdded);
		// Unlike Tank and Key, BearDoor is already gone without running any time.
		Assert.Null(Find("BearDoor"));
	}
}
