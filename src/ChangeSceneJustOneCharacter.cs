/*
 * Changes scene only when the current player is the character named needCharacterName. Before the
 * Game Manager loads level, it hides every Player-tagged sprite under that character's parent and
 * sends ChangeEnabled false to the Player Manager.
 */
using UnityEngine;

public class ChangeSceneJustOneCharacter : MonoBehaviour {
	
	public string needCharacterName;
	public int level;
	
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "CurrentPlayer" && other.name == needCharacterName) {
			Transform[] characters = other.transform.parent.GetComponentsInChildren<Transform>();
			foreach (Transform t in characters) {	
				if(t.tag == "Player"){
					t.GetComponent<SpriteRenderer>().enabled = false;
				}
			}

			GameObject.Find("Player Manager").SendMessage("ChangeEnabled",false);
			GameObject.Find("Game Manager").SendMessage("ChangeScene",level);
		}
	}
}
