/*
 * Asks the Game Manager to load scene number level when the current player touches this trigger.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {
	
	public int level;
	
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "CurrentPlayer") {
			GameObject.Find("Game Manager").SendMessage("ChangeScene",level);
		}
	}

}
