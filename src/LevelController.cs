using UnityEngine;

public class LevelController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject.Find("Player Manager").SendMessage("RestoreCharactersOrder");
	}
	
}
