using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Plays the opening on the engine stand-in and prints after each step the loaded level, the
// hearts and the message panel's text.
static class Program
{
	static void Main()
	{
		Levels.Register();
		Step("start", () => Application.LoadLevel(0), 2);
		Step("click New Game", () => GameObject.Find("Menu").GetComponent<MenuController>().NewGame(), 2);
		Step("wait 8 s", null, 8);
		Step("click Help", () => GameController.gameControllerInstance.Help(), 1);
		GameObject monkey = GameObject.Find("Monkey");
		// The key counts as pressed only in the first of the ten frames and is held through all of
		// them; releasing it afterwards keeps it from leaking into later steps.
		Step("hold D", () => Input.SetKey(KeyCode.D, true), 0.2f);
		Input.SetKey(KeyCode.D, false);
		Console.WriteLine("  monkey at " + monkey.transform.position);
		GameObject spot = GameObject.Find("SwingSpot");
		// No physics runs, so entering the trigger is a message sent by hand with the monkey's
		// collider.
		Step("enter the swing spot", () => spot.SendMessage("OnTriggerEnter2D", monkey.GetComponent<Collider2D>()), 1);
		Step("press E", () => Input.SetKey(KeyCode.E, true), 1);
		Input.SetKey(KeyCode.E, false);
		Step("animation event CanGoOut", () => GameObject.Find("MonkeySwinging").SendMessage("CanGoOut"), 1);
		Step("press E, wait 1.5 s", () => Input.SetKey(KeyCode.E, true), 1.5f);
		Input.SetKey(KeyCode.E, false);
		Step("wait 5 s", null, 5);
		Step("click Help", () => GameController.gameControllerInstance.Help(), 1);
	}

	static void Step(string name, Action action, float seconds)
	{
		action?.Invoke();
		Engine.Run(seconds);
		string message = Levels.Message() ?? "";
		GameObject hearts = GameObject.Find("Lifes");
		int lives = hearts ? hearts.GetComponentsInChildren<Image>().Count(i => i.sprite.name == "Life") : 0;
		Console.WriteLine($"{name,-26} level {Application.loadedLevel}  hearts {lives}  {message.Replace("\n", " ")}".TrimEnd());
	}
}
