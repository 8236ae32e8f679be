/*
 * Shows a character's sprite in a notice image for two seconds: both this object's Image and the
 * notice are enabled, then a delayed StopShowing call hides them again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllowedCharacter : MonoBehaviour {

	public Sprite monkey,snake,bear;
	public Image notAllowedCharacterImage;

	public void NotAllowedCharacter(string characterName) {
		// A name other than these three keeps whatever sprite was set before, but the notice is
		// still shown.
		if (characterName == "Monkey") {
			notAllowedCharacterImage.sprite = monkey;
		}
		if (characterName == "Snake") {
			notAllowedCharacterImage.sprite = snake;
		}
		if (characterName == "Bear") {
			notAllowedCharacterImage.sprite = bear;
		}
		GetComponent<Image> ().enabled = true;
		notAllowedCharacterImage.enabled = true;
		Invoke ("StopShowing", 2);
	}

	void StopShowing() {
		notAllowedCharacterImage.enabled = false;
		GetComponent<Image> ().enabled = false;
	}

}
