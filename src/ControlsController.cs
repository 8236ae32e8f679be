/*
 * Controls screen button handler: plays the click sound and loads scene 0. Start must run first so
 * that clickSound is set.
 */
using UnityEngine;

public class ControlsController : MonoBehaviour {

	public GameObject clickSoundObject;
	private AudioSource clickSound;

	// Use this for initialization
	void Start () {
		clickSound = clickSoundObject.GetComponent<AudioSource>();
	}
	
	public void BackToMenu () {
		clickSound.Play();
		Application.LoadLevel(0);
	}


}
