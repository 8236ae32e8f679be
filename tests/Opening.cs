/*
 * Walks through the opening flow: the menu buttons, the first level's intro message and persistent
 * controller, and the monkey's swing exit into level 2. Menu and controls actions play the click
 * sound first and change level only after a short delay, which the 0.04 s runs wait out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Opening : Play
{
	[Fact]
	public void MainMenu()
	{
		Engine.RegisterLevels(n =>
		{
			if (n == 0) Levels.Menu();
			if (n == 5) Obj("Controls").AddComponent<ControlsController>().clickSoundObject = Levels.Sound("Click");
		});
		Load(0);
		var menu = Find("Menu").GetComponent<MenuController>();
		menu.NewGame();
		Assert.True(Playing(menu.clickSoundObject));
		Engine.Run(0.04f);
		// NewGame goes to level 1, ShowControls to 5, and BackToMenu back to 0.
		Assert.Equal(1, Application.loadedLevel);

		Load(0);
		menu = Find("Menu").GetComponent<MenuController>();
		menu.ShowControls();
		Assert.True(Playing(menu.clickSoundObject));
		Engine.Run(0.04f);
		Assert.Equal(5, Application.loadedLevel);

		var controls = Find("Controls").GetComponent<ControlsController>();
		controls.BackToMenu();
		Assert.True(Playing(controls.clickSoundObject));
		Engine.Run(0.04f);
		Assert.Equal(0, Application.loadedLevel);
		menu = Find("Menu").GetComponent<MenuController>();
		menu.QuitGame();
		Assert.True(Playing(menu.clickSoundObject));
		// QuitGame plays the click and quits without a level change.
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void GameStart()
	{
		var games = new List<GameObject>();
		Engine.RegisterLevels(n => games.Add(Levels.Persistent()));
		Load(1);
		Assert.Equal(3, Find("Lifes").transform.childCount);
		Assert.Equal(0, Find("Fader").GetComponent<Image>().alpha);
		Assert.StartsWith("[Press 'Esc' for pause", Message());
		Assert.Equal("InfoImage", Find("Portrait").GetComponent<Image>().sprite.name);

		// The intro message lasts 8 seconds; at the end the portrait and message panel go as well.
		Engine.Run(7.9f);
		Assert.NotNull(Message());
		Engine.Run(0.1f);
		Assert.Null(Message());
		Assert.Null(Find("Portrait"));
		Assert.False(Find("MessagePanel").GetComponent<Image>().enabled);

		Load(1);
		// On reload the first persistent object stays as the game controller. The newly built copy
		// is destroyed, so it compares equal to null, and lives stay at 3.
		Assert.True(games[0] == GameController.gameControllerInstance.gameObject);
		Assert.True(games[1] == null);
		Assert.Equal(3, Find("Lifes").transform.childCount);
	}

	[Fact]
	public void SwingOut()
	{
		Levels.Register();
		Load(1);
		GameObject monkey = Find("Monkey"), spot = Find("SwingSpot");
		var swing = spot.GetComponent<MonkeySwing>();
		Enter(spot, monkey);
		// Entering the swing spot shows its child prompt.
		Assert.True(spot.transform.GetChild(0).gameObject.activeSelf);

		Press(KeyCode.E);
		Assert.True(swing.monkeySwinging.activeSelf);
		Assert.False(Find("Swing").GetComponent<SpriteRenderer>().enabled);
		Assert.False(monkey.GetComponent<SpriteRenderer>().enabled);
		Input.SetKey(KeyCode.D, true);
		Engine.Run(0.1f);
		// While swinging, holding D does not move the monkey from the origin.
		Assert.Equal(new Vector3(0, 0, 10), monkey.transform.position);

		swing.monkeySwinging.SendMessage("CanGoOut");
		// CanGoOut followed by CantGoOut cancels the exit, so E only dismounts the monkey, which
		// ends up away from the origin.
		swing.monkeySwinging.SendMessage("CantGoOut");
		Press(KeyCode.E);
		Assert.False(swing.monkeySwinging.activeSelf);
		Assert.True(monkey.GetComponent<SpriteRenderer>().enabled);
		Assert.NotEqual(new Vector3(0, 0, 10), monkey.transform.position);
		Input.SetKey(KeyCode.D, false);

		Press(KeyCode.E);
		swing.monkeySwinging.SendMessage("CanGoOut");
		Press(KeyCode.E);
		// With CanGoOut in force, E shows the going-out object. Level 2 loads between 1.3 and 1.4
		// s later, setting the first-escape flag and the warning message.
		Assert.True(swing.monkeyGoingOut.activeSelf);
		Assert.True(Find("Swing").GetComponent<SpriteRenderer>().enabled);
		Engine.Run(1.3f);
		Assert.Equal(1, Application.loadedLevel);
		Engine.Run(0.1f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(State.monkeyZoneFirstEscape);
		Assert.Equal("I have to keep myself far from the zookeepers...", Message());
	}
}
