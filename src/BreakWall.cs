/*
 * Once the hammer is taken, a press by the right character plays a sound and sends BreakWall to
 * components on this object, such as HoleEnabled. The State flag makes this happen only once.
 */
using UnityEngine;

public class BreakWall : DefaultDetector {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(State.hammerTaken && !State.wallBroken && currentCharacterCollider != null && rightCurrentCharacter)
        {
            if(Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
            {
                gameObject.GetComponent<AudioSource>().Play();
                SendMessage("BreakWall");
                State.wallBroken = true;
            }
        }
	}
}
