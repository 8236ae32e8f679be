/*
 * Checks older scenery, interface and box-handling components: sorting behind a tree, the night
 * tint, the not-allowed badge and a self-removing button. It also covers the old door, throw,
 * pick-up and pickupable-saving scripts. Most tests carry boxes with the monkey and read State
 * flags such as bearHasABox and rhinoFreed to see each step's effect.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Older : Play
{
	[Fact]
	public void Scenery()
	{
		GameObject tree = Obj("Tree"), walker = Obj("Walker"), rock = Obj("Rock", null, "Adornment");
		tree.AddComponent<SpriteRenderer>().sortingOrder = 5;
		tree.AddComponent<Behind>();
		walker.AddComponent<SpriteRenderer>().sortingOrder = 7;
		rock.AddComponent<SpriteRenderer>().sortingOrder = 9;
		walker.AddComponent<BoxCollider2D>();
		rock.AddComponent<BoxCollider2D>();
		Image night = Obj("Night").AddComponent<Image>();
		night.gameObject.AddComponent<NightControl>();
		var allowed = Obj("Allowed").AddComponent<AllowedCharacter>();
		allowed.gameObject.AddComponent<Image>().enabled = false;
		allowed.notAllowedCharacterImage = Obj("Badge").AddComponent<Image>();
		allowed.snake = Levels.Art("Snake");
		var button = Obj("Button").AddComponent<scrip>();
		Engine.Frame();
		Enter(tree, walker);
		Enter(tree, rock);
		// Inside the tree's trigger the walker drops to 4, one below the tree's 5, while the
		// Adornment-tagged rock keeps 9; leaving restores 7.
		Assert.Equal((4, 9), (Renderer(walker).sortingOrder, Renderer(rock).sortingOrder));
		Exit(tree, walker);
		Exit(tree, rock);
		Assert.Equal((7, 9), (Renderer(walker).sortingOrder, Renderer(rock).sortingOrder));
		// Colour channels are floats, so they are scaled to 0-255 and rounded: blue 30 and alpha
		// 170.
		Assert.Equal((30, 170), ((int)(night.color.b * 255 + 0.5f), (int)(night.color.a * 255 + 0.5f)));

		// Shows both images with the snake sprite, and both are hidden again within 2 seconds.
		allowed.NotAllowedCharacter("Snake");
		Assert.True(allowed.GetComponent<Image>().enabled && allowed.notAllowedCharacterImage.enabled);
		Assert.Equal("Snake", allowed.notAllowedCharacterImage.sprite.name);
		Engine.Run(2);
		Assert.False(allowed.GetComponent<Image>().enabled || allowed.notAllowedCharacterImage.enabled);
		button.OnClick();
		Engine.Frame();
		// After a click the scrip component is gone one frame later.
		Assert.Null(Find("Button").GetComponent<scrip>());
	}

	static GameObject SimpleBox(string name, Transform parent = null)
	{
		GameObject box = Obj(name, parent);
		box.AddComponent<SpriteRenderer>();
		box.AddComponent<BoxCollider2D>();
		return box;
	}

	[Fact]
	public void OldBoxesAtTheDoorAndTheThrow()
	{
		Level(() =>
		{
			var door = Detector("Door").AddComponent<OldWarehouseDoor>();
			door.neededCharacter = "Monkey";
			door.boxPrefab = Engine.Prefab(SimpleBox("SimpleBox"));
			Obj("Throw").AddComponent<SpriteRenderer>().gameObject.AddComponent<OldThrow>();
		});
		GameObject monkey = Find("Monkey"), door = Find("Door"), snake = Join("Snake", new Vector3(1, 0, 10));
		State.warehouseDoorOpen = true;
		Enter(door, monkey);
		Press(KeyCode.E);
		// With the door open, E at the door hands the monkey a new box from the prefab and sets
		// bearHasABox; the throw sprite shows.
		Assert.True(Find("SimpleBox(Clone)").transform.parent == monkey.transform && State.bearHasABox);
		Assert.True(Renderer(Find("Throw")).enabled);
		// Q leaves the monkey current while it holds the box, even though a snake has joined.
		Press(KeyCode.Q);
		Assert.Equal("CurrentPlayer", monkey.tag);
		// E at the door again takes the box back and clears both the flag and the throw sprite.
		Press(KeyCode.E);
		Assert.Null(Find("SimpleBox(Clone)"));
		Assert.False(State.bearHasABox || Renderer(Find("Throw")).enabled);
		Press(KeyCode.E);
		Exit(door, monkey);
		Press(KeyCode.E);
		GameObject box = Find("SimpleBox(Clone)");
		// Away from the door, E drops the box: it is unparented, drawn at order 4, and the flag is
		// cleared.
		Assert.Equal((null, 4, false), (box.transform.parent, Renderer(box).sortingOrder, State.bearHasABox));

		Object.Destroy(door);
		Object.Destroy(box);
		Engine.Frame();
		Enter(Find("Throw"), monkey);
		// Each pass fakes a carried box, and a throw consumes both box and flag. Only the fifth
		// throw frees the rhino and removes the Throw object.
		for (int i = 0; i < 5; i++)
		{
			Assert.False(State.rhinoFreed);
			SimpleBox("SimpleBox(Clone)", monkey.transform);
			State.bearHasABox = true;
			Press(KeyCode.E);
			Assert.False(Find("SimpleBox(Clone)") || State.bearHasABox);
		}
		Assert.True(State.rhinoFreed);
		Assert.Null(Find("Throw"));
	}

	[Fact]
	public void OldPickUp()
	{
		Level(() => SimpleBox("Crate").AddComponent<OldPickUp>().neededCharacterName = "Monkey");
		GameObject crate = Find("Crate"), monkey = Find("Monkey");
		// E before entering the crate's trigger does nothing.
		Press(KeyCode.E);
		Assert.False(State.bearHasABox);
		Enter(crate, monkey);
		Press(KeyCode.E);
		Assert.True(crate.transform.parent == monkey.transform && State.bearHasABox);
		// A carried crate draws at order 8 with its collider disabled.
		Assert.Equal((8, false), (Renderer(crate).sortingOrder, crate.GetComponent<Collider2D>().enabled));
	}

	[Fact]
	public void OldPickupables()
	{
		int loads = 0;
		Engine.RegisterLevels(n =>
		{
			GameObject box = SimpleBox("SimpleBox", Obj("Environment").transform);
			box.AddComponent<OldPickupable>().neededCharacterName = "Monkey";
			box.tag = "Pickupable";
			// loads counts builds, so the box starts at x 0 on the first load, 1 on the second and
			// 2 on the third.
			box.transform.position = new Vector3(loads++, 0, 10);
			Obj("Alert").AddComponent<ChangeSceneAlert>();
			Obj("Save").AddComponent<PickupableItemsSave>();
			if (n == 3) Obj("Restore").AddComponent<RestoreItems>();
			Levels.Persistent();
		});
		Load(6);
		// The first load records one saved item for level 6 and writes the box name to the log.
		Assert.Equal(6, Assert.Single(State.pickupableItems).GetLevel());
		Assert.Contains("SimpleBox", Debug.log);
		Load(6);
		GameObject box = Find("SimpleBox");
		// The rebuild placed the box at x 1, so finding it at 0 shows the saved position was
		// applied, and the item list did not grow.
		At(new Vector3(0, 0, 10), box);
		Assert.Single(State.pickupableItems);

		Enter(box, Find("Monkey"));
		Press(KeyCode.E);
		// The carried box goes with the save to level 3. The freshly built box is gone from
		// Environment, and Restore holds a clone at x 0.
		Load(3);
		Assert.Equal(3, State.pickupableItems[0].GetLevel());
		Assert.Equal(0, Find("Environment").transform.childCount);
		At(new Vector3(0, 0, 10), Find("Restore").transform.GetChild(0).gameObject);
		Assert.Equal("SimpleBox(Clone)", Find("Restore").transform.GetChild(0).name);
	}
}
