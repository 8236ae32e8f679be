/*
 * Escape toggles the pause canvas and sets Time.timeScale to 0 or 1, except while a confirmation
 * panel is open. While paused, the background switches between the controls image and the zoo map.
 * The back-to-menu and quit confirmations set State.showingModalWindow and make the Button-tagged
 * buttons non-interactive until they are cancelled. Confirming back-to-menu hands control to the
 * Game Manager's BackToMenu.
 */
using UnityEngine;

public class PauseController : MonoBehaviour {

	public GameObject pauseCanvas;
	public GameObject backgroundImage;
	public UnityEngine.UI.Text controlsMapButtonText;
	public Sprite controlsImage;
	public Sprite zooMapImage;
	public GameObject clickSoundObject;

	public GameObject quitConfirmPanel;
	public GameObject backToMenuConfirmPanel;
	private bool pause;
	
	private bool showingControls;

	// Use this for initialization
	void Start () {
		pause = false;

		showingControls = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Ignoring Escape during a confirmation keeps the pause canvas from closing while the
		// dialog and its disabled buttons are still up.
		if(Input.GetKeyDown(KeyCode.Escape) && !State.showingModalWindow){
			TogglePause();
		}
	}
	
	private void TogglePause(){
		pause = !pause;
		
		pauseCanvas.SetActive(pause);

		if(pause){
			Time.timeScale = 0;
		}else{
			Time.timeScale = 1;
		}
	}

	public void ToggleControlsMap(){
		clickSoundObject.GetComponent<AudioSource>().Play();
		// The flag flips after the swap, so the first click shows the controls and relabels the
		// button to offer the zoo map.
		if(showingControls){ShowZooMap();}else{ShowControls();}
		showingControls = !showingControls;
	}

	private void ShowControls(){
		backgroundImage.GetComponent<UnityEngine.UI.Image>().sprite = controlsImage;
		controlsMapButtonText.text = "SHOW ZOO MAP";
	}

	private void ShowZooMap(){
		backgroundImage.GetComponent<UnityEngine.UI.Image>().sprite = zooMapImage;
		controlsMapButtonText.text = "SHOW CONTROLS";
	}

	public void TryBackToMenu(){
		clickSoundObject.GetComponent<AudioSource>().Play();
		// The flag is set before the panel opens so Escape is ignored while confirming; the cancel
		// handlers clear it only after re-enabling the buttons.
		State.showingModalWindow = true;
		ActiveButtons(false);
		backToMenuConfirmPanel.SetActive(true);
	}

	public void BackToMenu(){
		clickSoundObject.GetComponent<AudioSource>().Play();
		GameObject.Find("Game Manager").SendMessage("BackToMenu");
	}

	public void CancelBackToMenu(){
		clickSoundObject.GetComponent<AudioSource>().Play();
		backToMenuConfirmPanel.SetActive(false);
		ActiveButtons(true);
		State.showingModalWindow = false;
	}

	public void TryQuit(){
		clickSoundObject.GetComponent<AudioSource>().Play();
		State.showingModalWindow = true;
		ActiveButtons(false);
		quitConfirmPanel.SetActive(true);
	}
	
	public void Quit(){
		clickSoundObject.GetComponent<AudioSource>().Play();
		Application.Quit();
	}

	public void CancelQuit(){
		clickSoundObject.GetComponent<AudioSource>().Play();
		quitConfirmPanel.SetActive(false);
		ActiveButtons(true);
		State.showingModalWindow = false;
	}

	private void ActiveButtons(bool active){
		// FindGameObjectsWithTag returns only active objects, so buttons on inactive panels keep
		// their interactable state.
		GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
		foreach(GameObject button in buttons){
			button.GetComponent<UnityEngine.UI.Button>().interactable = active;
		}
	}
}
