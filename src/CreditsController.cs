/*
 * Returns to the scene at build index 0, either when the credits animation ends or, when skipping,
 * right after the click sound starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreditsController : MonoBehaviour {

	public GameObject clickSoundObject;

	public void SkipCredits() {
		clickSoundObject.GetComponent<AudioSource>().Play();
		AnimationEnd ();
	}

	public void AnimationEnd()
	{
		Application.LoadLevel(0);
	}
}
