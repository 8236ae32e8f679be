/*
 * Reports a trigger contact with the current player to the Game Manager, then ignores further
 * contacts for four seconds until CanCatch clears the flag.
 */
using UnityEngine;

public class Catch : MonoBehaviour {

	private bool catched;

	// Use this for initialization
	void Start () {
		catched = false;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "CurrentPlayer" && !catched) {
			GameObject.Find("Game Manager").SendMessage ("Catched", other);
			catched = true;
			Invoke ("CanCatch", 4);
		}
	}

	void CanCatch() {
		catched = false;
	}
}
