/*
 * Shows its first child only while the current player is inside the trigger and that player's
 * object name equals neededCharacter. CharacterChanged, sent by PlayerController, records whether
 * the new character matches, and the trigger callbacks store or clear the collider that is inside.
 */
using UnityEngine;

public class DefaultDetector : MonoBehaviour {

	public string neededCharacter;

	// Protected members
	protected bool rightCurrentCharacter;
	protected Collider2D currentCharacterCollider;

	// Use this for initialization
	void Start () {
		rightCurrentCharacter = false;
		currentCharacterCollider = null;
	}

	public void CharacterChanged (Collider2D currentCharacterCollider) {
		if (neededCharacter == currentCharacterCollider.name) {
			rightCurrentCharacter = true;
		} else {
			rightCurrentCharacter = false;
		}
		// The child is switched here only when a player is already inside the trigger; otherwise
		// the stored match is applied by the next OnTriggerEnter2D.
		if (this.currentCharacterCollider != null) {
			this.currentCharacterCollider = currentCharacterCollider;
			if (rightCurrentCharacter) {
				transform.GetChild (0).gameObject.SetActive (true);
			} else {
				transform.GetChild (0).gameObject.SetActive (false);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "CurrentPlayer") {
			currentCharacterCollider = other;
			if (rightCurrentCharacter) {
				transform.GetChild (0).gameObject.SetActive (true);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.tag == "CurrentPlayer") {
			currentCharacterCollider = null;
			transform.GetChild (0).gameObject.SetActive (false);
		}
	}

}
