/*
 * When the scene starts, sends ChangeCharacterAlert for Detector and Enemy to the Player Manager,
 * and tells every Pickupable-tagged object the index of the newly loaded level.
 */
using UnityEngine;

public class ChangeSceneAlert : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject.Find("Player Manager").SendMessage("ChangeCharacterAlert","Detector");
		GameObject.Find("Player Manager").SendMessage("ChangeCharacterAlert","Enemy");

		GameObject[] pickupables = GameObject.FindGameObjectsWithTag("Pickupable");
		foreach(GameObject p in pickupables){
			p.SendMessage("NewScene",Application.loadedLevel);
		}

	}
	

}
