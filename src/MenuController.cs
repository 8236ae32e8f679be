/*
 * Main menu button handlers: each working handler plays the click sound, then loads scene 1 for a
 * new game or scene 5 for the controls screen, or quits the application.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	public GameObject clickSoundObject;
	private AudioSource clickSound;

	// Use this for initialization
	void Start () {
		clickSound = clickSoundObject.GetComponent<AudioSource>();
	}
	
	public void NewGame () {
		clickSound.Play();
		Application.LoadLevel(1);
	}

	public void ContinueGame () {
		
	}

	public void ShowAchievements () {
		
	}

	public void ShowControls () {
		clickSound.Play();
		Application.LoadLevel(5);
	}

	public void QuitGame () {
		clickSound.Play();
		Application.Quit();
	}



}
