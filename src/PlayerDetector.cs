/*
 * Trigger on a guard's child object: it tells its parent to Chase the current player on entry and
 * to DontChase on exit, showing the exclamation or interrogation object for half a second.
 */
using UnityEngine;

public class PlayerDetector : MonoBehaviour {

	public GameObject exclamation, interrogation;

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "CurrentPlayer") {
			GetComponent<AudioSource> ().Play ();
			exclamation.SetActive (true);
			// SendMessage reaches components on the parent object, such as Guard, which takes this
			// collider as its chase target.
			transform.parent.gameObject.SendMessage ("Chase",other);
			Invoke ("DisableExclamation", 0.5f);
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.tag == "CurrentPlayer") {
			transform.parent.gameObject.SendMessage ("DontChase");
			interrogation.SetActive (true);
			Invoke ("DisableInterrogation", 0.5f);
		}
	}

	void DisableExclamation () {
		exclamation.SetActive (false);
	}

	void DisableInterrogation () {
		interrogation.SetActive (false);
	}
}
