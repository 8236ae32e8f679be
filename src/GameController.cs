/*
 * Keeps one persistent instance across scene loads, counts lives, and picks a help hint from the
 * global State progress flags. A capture costs a life and sends the party back to scene 1 with
 * Monkey in control. At zero lives, Lose shows the lose panel and, 3 seconds later, resets State,
 * destroys the Manager-tagged objects and restarts. Win and BackToMenu also reset before loading
 * the credits or menu scene and destroying this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public GameObject lifePanel;
	public GameObject winPanel;
	public GameObject losePanel;
	public GameObject messagePanel;
	public GameObject winSoundObject;
	public GameObject loseSoundObject;

	/// <summary>
	/// Set by the first instance to Awake; later copies destroy themselves, so the carried-over
	/// instance keeps its life count and panel references.
	/// </summary>
	public static GameController gameControllerInstance;

	/// <summary>
	/// Starting lives, and the value UpdateAfterLose restores after a loss.
	/// </summary>
	public int initalLives = 3;
	private int currentLifes;
	/// <summary>
	/// Looked up once in Start; Start and UpdateAfterLose skip fading when it is null.
	/// </summary>
	private GameObject fader;

	private string initialMessage = "I need to get out of here...\nMaybe I could get it by swinging myself with that rope...";
	private string freeSnakeMessage = "I should try to free my friend Snake first.";
	private string takeTheHammerMessage = "I need something to break the glass of the Snake's tank.\nMaybe I find it in the Zookeeper's house";
	private string breakSnakeTankGlassMessage = "Now I can break the glass of the Snake's tank.";
	private string freeBearMessage = "We should try to free our friend Bear now.";
	private string getBearZoneKeyMessage = "We need the key of the Bear's habitat.\nI think a zookeeper next that habitat has it. I'll need Snake's help.";
	private string openTheBearHabitatDoorMessage = "Now we can open the door of the Bear's habitat!";
	private string freeRhinoMessage = "My friend Rhino could break the wall of the zoo. If I can free him... ";
	private string breakWarehouseWallMessage = "Maybe we can use something from the warehouse to free Rhino,but the door is closed... I could try to break the wall of the warehouse with the hammer...";
	private string openWarehouseDoorMessage = "I think Snake can go into the warehouse through the hole I made and open the door from the inside.";
	private string throwTheBoxesMessage = "We could use the boxes of the warehouse to make a stair in the Rhino's habitat and he could escape using it";
	private string keepThrowingBoxesMessage = "We need more boxes to make the stair.";
	private string escapeMessage = "Rhino broke the wall! WE CAN ESCAPE THROUGH THERE!!!";

	/// <summary>
	/// A copy that arrives with a reloaded scene is removed at once, so its Start never runs and
	/// does not reset lives.
	/// </summary>
	void Awake(){
		if (gameControllerInstance) {
			DestroyImmediate(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
			gameControllerInstance = this;
		}
	}

	void Start(){
		currentLifes = initalLives;
		lifePanel.SendMessage("SetInitialLifes",initalLives);

		fader = GameObject.Find("Fader");
		if(fader != null){
			fader.SendMessage("FadeIn");
		}

		ShowInitialHelMessage();
	}

	public void Help(){

		GetComponent<AudioSource>().Play();

		// Help does nothing while a message is on screen. Otherwise the chain checks the progress
		// flags in story order and shows the hint for the first unmet step; for example, with the
		// hammer taken but Snake not yet added, it shows breakSnakeTankGlassMessage.
		if(!messagePanel.GetComponent<MessagePanelController>().ShowingMessage()){
			if(!State.monkeyZoneFirstEscape){
				ShowMessage(initialMessage);
			}else if(!State.snakeVisited){
				ShowMessage(freeSnakeMessage);
			}else if(!State.hammerTaken){
				ShowMessage(takeTheHammerMessage);
			}else if(!State.snakeAdded){
				ShowMessage(breakSnakeTankGlassMessage);
			}else if(!State.bearVisited){
				ShowMessage(freeBearMessage);
			}else if(!State.bearZoneKeyTaken){
				ShowMessage(getBearZoneKeyMessage);
			}else if(!State.bearAdded){
				ShowMessage(openTheBearHabitatDoorMessage);
			}else if(!State.rhinoVisited){
				ShowMessage(freeRhinoMessage);
			}else if(!State.wallBroken){
				ShowMessage(breakWarehouseWallMessage);
			}else if(!State.warehouseDoorOpen){
				ShowMessage(openWarehouseDoorMessage);
			}else if(State.boxesThrown == 0){
				ShowMessage(throwTheBoxesMessage);
			}else if(!State.rhinoFreed){
				ShowMessage(keepThrowingBoxesMessage);
			}else{
				ShowMessage(escapeMessage);
			}
		}
	}
	
	private void ShowMessage(string message){
		// Hints use the MonkeyHead image and stay up for 5 seconds.
		messagePanel.GetComponent<MessagePanelController>().ShowMessage("MonkeyHead",message,5f);
	}

	private void ShowInitialHelMessage(){
		string helpMessage = "[Press 'Esc' for pause/unpause the game. While game is paused you can see the map of the zoo,the game controls and the options]";
		messagePanel.GetComponent<MessagePanelController>().ShowMessage("InfoImage",helpMessage,8f);
	}

	/// <summary>
	/// The fixed-route zookeeper, if present, saves its state before LoadLevel replaces the scene's
	/// objects; the alert messages are then sent to the Player Manager.
	/// </summary>
	public void ChangeScene(int level){

		//Guardar en el script de la guardiana su estado actual para mantenerlo entre niveles
		GameObject zookeeper = GameObject.Find("ZookeeperFixedRoute");
		if(zookeeper != null){
			zookeeper.SendMessage("saveState");
		}

		//Reset variables
		GameObject.Find("Player Manager").SendMessage("ChangeCharacterAlert","Detector");
		GameObject.Find("Player Manager").SendMessage("ChangeCharacterAlert","Enemy");

		Application.LoadLevel(level);
	}

	/// <summary>
	/// Example: with 3 lives, the first capture leaves 2, removes one life icon and returns to the
	/// monkey zone; the third capture reaches 0 and calls Lose instead.
	/// </summary>
	public void Catched(Collider2D player){
		currentLifes--;
		if(currentLifes <= 0){
			Lose();
		}else{

			UpdateCanvasLifes(currentLifes);
			BackToMonkeyZone(player);
		}
	}

	private void UpdateCanvasLifes(int lifes){
		lifePanel.SendMessage("RemoveLife");
	}

	private void BackToMonkeyZone(Collider2D player){

		// While Bear holds a box, every transform under the caught player whose name starts with
		// Box is sent Drop.
		if(State.bearHasABox){
			//Desactivar manualmente cajas.
			Transform[] pickupablesWearedByOthers = player.GetComponentsInChildren<Transform>();
			foreach (Transform t in pickupablesWearedByOthers) {	
				if(t.name.Substring(0,3) == "Box"){
					t.SendMessage("Drop");
				}
			}
		}

		GameObject currentPlayer = player.gameObject;
		// Switches character through the Player Manager until Monkey is in control, reading the
		// CurrentPlayer tag again after each switch.
		while (currentPlayer.name != "Monkey") {			
			GameObject.Find("Player Manager").SendMessage("ChangeCharacterCatch");
			currentPlayer = GameObject.FindGameObjectWithTag("CurrentPlayer");
		}

		// Monkey is placed at its parent's origin with z set to 10.
		currentPlayer.transform.localPosition = new Vector3(0,0,10);

		GameObject.Find("Player Manager").SendMessage("RestoreCharactersOrder");

		// Hides every Player-tagged sprite under the caught player's parent and disables the
		// Player Manager before scene 1 loads, as ChangeSceneJustOneCharacter does before a scene
		// change.
		Transform[] characters = player.transform.parent.GetComponentsInChildren<Transform>();
		foreach (Transform t in characters) {	
			if(t.tag == "Player"){
				t.GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		
		GameObject.Find("Player Manager").SendMessage("ChangeEnabled",false);
		Application.LoadLevel(1);
	}

	public void RestoreLastSavedState(){
	}

	public void Lose(){
		Debug.Log("YOU LOSE!!!");

		loseSoundObject.GetComponent<AudioSource>().Play();
		losePanel.SetActive(true);
		fader.SendMessage("FadeOut");
		// UpdateAfterLose runs 3 seconds later; Invoke counts scaled time, so it waits longer if
		// timeScale is below 1.
		Invoke("UpdateAfterLose",3);
	}

	/// <summary>
	/// Resets first, then restores the life count, life panel and Monkey character image before
	/// reloading scene 1.
	/// </summary>
	private void UpdateAfterLose(){
		ResetGame();
		currentLifes = initalLives;
		lifePanel.SendMessage("SetInitialLifes",initalLives);
		GameObject.Find("CurrentCharacter").SendMessage("SetCurrentCharacterImage","Monkey");
		Application.LoadLevel(1);
		losePanel.SetActive(false);
		if(fader != null){
			fader.SendMessage("FadeIn");
		}
	}

	public void Win(){
		winSoundObject.GetComponent<AudioSource>().Play();
		winPanel.SetActive(true);
		fader.SendMessage("FadeOut");
		Debug.Log("YOU WIN");
		// LoadCredits runs 3 seconds later, so the win panel and sound get time to play.
		Invoke("LoadCredits",3);
	}

	private void LoadCredits(){
		ResetGame();
		// Destroying this object after loading scene 7 means the next game gets a fresh instance
		// through Awake.
		Application.LoadLevel(7);
		Destroy(gameObject);
	}

	public void BackToMenu(){
		ResetGame();
		// BackToMenu is reached from the pause screen, where timeScale is 0, so time has to be
		// restored before the menu loads.
		Time.timeScale = 1;
		Application.LoadLevel(0);
		Destroy(gameObject);
	}

	/// <summary>
	/// Clears the global State progress and destroys every Manager-tagged object, so the next game
	/// starts from scratch.
	/// </summary>
	private void ResetGame(){
		State.Reset();
		GameObject[] managers = GameObject.FindGameObjectsWithTag("Manager");
		foreach(GameObject manager in managers){
			Destroy(manager);
		}
	}

}
