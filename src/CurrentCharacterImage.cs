/*
 * Sets this object's Image sprite from a character object's name; PlayerController sends that name
 * by message whenever the leading character changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentCharacterImage : MonoBehaviour {

	public Sprite monkey,snake,bear;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetCurrentCharacterImage(string characterName) {
		// Only the exact strings tested here match (Monkey, Snake(Clone), Bear(Clone)); any other
		// name leaves the sprite as it was.
		if (characterName == "Monkey") {
			GetComponent<Image> ().sprite = monkey;
		}
		if (characterName == "Snake(Clone)") {
			GetComponent<Image> ().sprite = snake;
		}
		if (characterName == "Bear(Clone)") {
			GetComponent<Image> ().sprite = bear;
		}
	}
}
