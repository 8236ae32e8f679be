/*
 * Drives the zookeeper enemies through scripted frames: a roaming guard, a guard on a fixed
 * four-point route, and spawning of extra keepers. Each keeper is built by the Keeper helper, so
 * its flashlight child carries the detector. The tests read the light's z angle as the keeper's
 * facing. The expected angles follow one mapping: right is 270, up 0, left 90 and down 180. The
 * direction check in PatrolGuard computes that mapping from the keeper's real displacement.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Keepers : Play
{
	// A keeper with its body collider (child 0) and its flashlight (child 1), which sees the player.
	static GameObject Keeper(string name, Vector3 at)
	{
		GameObject keeper = Obj(name, null, "Enemy");
		keeper.transform.position = at;
		keeper.AddComponent<Animator>();
		keeper.AddComponent<Rigidbody2D>();
		Obj("Body", keeper.transform).AddComponent<CircleCollider2D>();
		GameObject light = Obj("Flashlight", keeper.transform);
		light.AddComponent<AudioSource>();
		var eyes = light.AddComponent<PlayerDetector>();
		eyes.exclamation = Obj("!", keeper.transform);
		eyes.interrogation = Obj("?", keeper.transform);
		eyes.exclamation.SetActive(false);
		eyes.interrogation.SetActive(false);
		return keeper;
	}

	/// <summary>
	/// Indexes from the end of the trigger list, so it needs at least one trigger to have fired.
	/// </summary>
	static string LastTrigger(GameObject keeper) => keeper.GetComponent<Animator>().triggers[^1];

	/// <summary>
	/// Child 1 is the flashlight from Keeper, so this is its z rotation in degrees.
	/// </summary>
	static float Light(GameObject keeper) => keeper.transform.GetChild(1).eulerAngles.z;

	[Fact]
	public void PatrolGuard()
	{
		Engine.RegisterLevels(n => Levels.Persistent());
		Load(1);
		GameObject monkey = Find("Monkey"), guard = Keeper("Zookeeper", new Vector3(-3, 5, 10)), light = guard.transform.GetChild(1).gameObject;
		GameObject close = Obj("Close", guard.transform);
		close.AddComponent<AudioSource>();
		close.AddComponent<CloseToPlayer>();
		var patrol = guard.AddComponent<Guard>();
		patrol.defaultSpeed = 1;
		patrol.flashlight = light;
		Engine.Run(1);
		// At speed 1 the guard has gone from y 5 to y 4 in one second, heading down, which the
		// light shows as 180.
		At(new Vector3(-3, 4, 10), guard);
		Assert.Equal(180, Light(guard));
		Engine.Run(2.1f);
		// Up to this point only one trigger has fired; the collision below brings the count to 6
		// within 0.1 s.
		Assert.Single(guard.GetComponent<Animator>().triggers);
		guard.SendMessage("OnCollisionEnter2D", new Collision2D());
		Engine.Run(0.1f);
		Assert.Equal(6, guard.GetComponent<Animator>().triggers.Count);
		guard.SendMessage("OnCollisionExit2D", new Collision2D());
		Engine.Run(0.1f);
		// Leaving the collision fires no further trigger.
		Assert.Equal(6, guard.GetComponent<Animator>().triggers.Count);
		Vector3 from = guard.transform.position;
		Engine.Run(0.3f);
		Vector3 way = guard.transform.position - from;
		// Turns the displacement into the light's convention: moving right gives Atan2(-1, 0) =
		// -90, plus 360 and mod 360 gives 270, and moving up gives 0. The 0.1 tolerance absorbs
		// float error.
		Assert.Equal((System.Math.Atan2(-way.x, way.y) * 180 / System.Math.PI + 360) % 360, Light(guard), 0.1f);

		guard.transform.position = new Vector3(-3, 0, 10);
		// Once the monkey is in the flashlight, the detector sound plays and the exclamation mark
		// appears; on the next frame the guard faces right and walks toward the monkey.
		Enter(light, monkey);
		Assert.True(Playing(light));
		Assert.True(Find("!"));
		Engine.Frame();
		Assert.Equal(270, Light(guard), 0.1f);
		Assert.Equal("walkRight", LastTrigger(guard));
		Vector3 before = guard.transform.position;
		Engine.Frame();
		// Each chasing frame moves the guard 0.03 to the right.
		At(before + new Vector3(0.03f, 0, 0), guard);
		Engine.Run(0.5f);
		// The mark is hidden again within half a second.
		Assert.False(Find("!"));

		Find("Player Manager").SendMessage("Follow", false);
		// With following off, a snake placed 3 above the guard and announced through
		// CharacterChanged becomes the target, so the guard turns up.
		GameObject snake = Join("Snake", guard.transform.position + new Vector3(0, 3, 0));
		guard.SendMessage("CharacterChanged", snake.GetComponent<Collider2D>());
		Engine.Run(1);
		Assert.Equal("walkUp", LastTrigger(guard));

		Exit(light, monkey);
		// Losing the monkey shows the question mark for under half a second, and then the guard
		// makes exactly one new turn in 3 seconds.
		Assert.True(Find("?"));
		Engine.Run(0.5f);
		Assert.False(Find("?"));
		int turns = guard.GetComponent<Animator>().triggers.Count;
		Engine.Run(3);
		Assert.Equal(turns + 1, guard.GetComponent<Animator>().triggers.Count);

		// The separate Close child plays its sound only while the monkey is inside it.
		Enter(close, monkey);
		Assert.True(Playing(close));
		Exit(close, monkey);
		Assert.False(Playing(close));
	}

	// Its route: (90, 25), (90, 27), (88, 27), (88, 25); it starts at State's (88, 25) toward point 0.
	static void RouteKeeper()
	{
		GameObject keeper = Keeper("ZookeeperFixedRoute", new Vector3(0, 0, 10));
		var route = keeper.AddComponent<FixedRoute>();
		route.speed = 2;
		route.pointsRoute = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			route.pointsRoute[i] = Obj("Point");
			// Index 0 and 1 get x 90, the others 88; index 0 and 3 get y 25, the others 27.
			route.pointsRoute[i].transform.position = new Vector3(i < 2 ? 90 : 88, i == 0 || i == 3 ? 25 : 27, 10);
		}
		var guard = keeper.AddComponent<FixedRouteGuard>();
		guard.flashlight = keeper.transform.GetChild(1).gameObject;
		// A 3 second hypnosis is why the countdown text starts at "3".
		guard.hypnosisStateDuration = 3;
		guard.chasingSpeed = 2;
		guard.countdownPrefab = Engine.Prefab(Obj("Countdown"));
		guard.countdownPrefab.AddComponent<Text>();
		Obj("CountdownZone").transform.position = new Vector3(5, 5, 0);
	}

	[Fact]
	public void RouteKeeperWalksAndResumes()
	{
		Level(RouteKeeper);
		GameObject keeper = Find("ZookeeperFixedRoute");
		Assert.Equal((270f, "walkRight"), (Light(keeper), LastTrigger(keeper)));
		Engine.Run(1.5f);
		// At speed 2 the 2 units to (90, 25) take 1 s, and the remaining 0.5 s climb 1 unit to
		// (90, 26), facing up.
		At(new Vector3(90, 26, 10), keeper);
		Assert.Equal((0f, "walkUp"), (Light(keeper), LastTrigger(keeper)));
		Engine.Run(1);
		// Another 0.5 s reaches (90, 27), and the last 0.5 s heads left toward (88, 27).
		Assert.Equal((90f, "walkLeft"), (Light(keeper), LastTrigger(keeper)));

		Vector3 saved = keeper.transform.position;
		GameController.gameControllerInstance.ChangeScene(2);
		// The reload restores the saved position and then moves one step, 0.04 to the left at
		// speed 2.
		Load(2); // restored, then one step on
		keeper = Find("ZookeeperFixedRoute");
		At(saved + Vector3.left * 0.04f, keeper);
		Assert.Equal((90f, "walkLeft"), (Light(keeper), LastTrigger(keeper)));
		Engine.Run(2);
		// From x about 88.96 the left leg ends after 0.48 s and the 2-unit drop to (88, 25) takes
		// 1 s. The remaining 0.52 s head right toward point 0.
		Assert.Equal((270f, "walkRight"), (Light(keeper), LastTrigger(keeper)));
	}

	[Fact]
	public void RouteKeeperLungesOrIsHypnotised()
	{
		Level(RouteKeeper);
		GameObject keeper = Find("ZookeeperFixedRoute"), light = keeper.transform.GetChild(1).gameObject, monkey = Find("Monkey");
		// Two units straight below the keeper's starting point.
		monkey.transform.position = new Vector3(88, 23, 10);
		Enter(light, monkey);
		Engine.Run(0.4f);
		// The keeper reaches the monkey within 0.4 s, then moves off it again in the next 0.3 s.
		At(monkey.transform.position, keeper);
		Engine.Run(0.3f);
		Assert.NotEqual(monkey.transform.position, keeper.transform.position);
		Exit(light, monkey);

		// With the snake in the party, being seen triggers hypnosis instead of a lunge. That means
		// a snake message, a countdown at CountdownZone under the Canvas, and a disabled body
		// collider.
		State.snakeAdded = true;
		GameObject snake = Join("Snake", new Vector3(87, 23, 10));
		Enter(light, monkey);
		Assert.Equal("I'll distract him with my hypnosis. GET THE KEY!", Message());
		Assert.Equal("SnakeHead", Find("Portrait").GetComponent<Image>().sprite.name);
		Engine.Frame();
		GameObject countdown = Find("Countdown(Clone)");
		Assert.Equal(("3", new Vector3(5, 5, 0)), (countdown.GetComponent<Text>().text, countdown.transform.position));
		Assert.True(countdown.transform.parent == Find("Canvas").transform);
		Assert.False(keeper.transform.GetChild(0).GetComponent<Collider2D>().enabled);
		// After switching to the snake and waiting out the countdown, the collider is back and the
		// countdown is gone, and the keeper then goes for the snake.
		Press(KeyCode.Q);
		Engine.Run(2);
		Assert.True(keeper.transform.GetChild(0).GetComponent<Collider2D>().enabled);
		Assert.False(Find("Countdown(Clone)"));
		Engine.Run(0.4f);
		At(snake.transform.position, keeper);

		Exit(light, snake);
		// Once the key is taken the hint message is not repeated, but hypnosis still starts a
		// countdown.
		State.bearZoneKeyTaken = true;
		Engine.Run(5);
		Enter(light, snake);
		Assert.NotEqual("I'll distract him with my hypnosis. GET THE KEY!", Message());
		Engine.Frame();
		Assert.True(Find("Countdown(Clone)"));
		Exit(light, snake);
		Vector3 walking = keeper.transform.position;
		// After the countdown, with the snake out of sight, the keeper walks on rather than
		// closing in on the snake.
		Engine.Run(2.4f);
		Assert.True(keeper.transform.GetChild(0).GetComponent<Collider2D>().enabled);
		Assert.True((snake.transform.position - keeper.transform.position).magnitude > 0.5f);
		Assert.NotEqual(walking, keeper.transform.position);
	}

	[Fact]
	public void MoreKeepers()
	{
		Engine.RegisterLevels(n =>
		{
			// Built for every loaded level; the spawner adds keepers according to the State flags
			// set below.
			var addition = Obj("Addition").AddComponent<ZookeeperAddition>();
			addition.zookeeperPrefab = Engine.Prefab(Obj("Keeper", null, "Enemy"));
			addition.spawnPostion = Obj("Spawn");
			addition.spawnPostion.transform.position = new Vector3(3, 4, 0);
		});
		Load(2);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		State.snakeAdded = true;
		Load(2);
		// With the snake added there are 3 tagged keepers, one of them at the spawn point; adding
		// the bear as well gives 6.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.Equal(new Vector3(3, 4, 0), Find("Keeper(Clone)").transform.position);
		State.bearAdded = true;
		Load(2);
		Assert.Equal(6, GameObject.FindGameObjectsWithTag("Enemy").Length);
	}
}
