/*
 * Plays this object's audio while the current player is inside its trigger and stops it when that
 * player leaves, logging each change.
 */
using UnityEngine;

public class CloseToPlayer : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "CurrentPlayer") {
			GetComponent<AudioSource> ().Play ();
			Debug.Log ("Player close to enemy");
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.tag == "CurrentPlayer") {
			GetComponent<AudioSource> ().Stop ();
			Debug.Log ("Player far from enemy");
		}
	}
}
