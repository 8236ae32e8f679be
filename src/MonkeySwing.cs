/*
 * Lets the monkey swing from a spot and, when the swing allows it, leave the zone. The first
 * interaction press starts swinging: it shows the swinging object, hides the spot's and the
 * character's sprites and stops movement through Player Manager. The next press asks the
 * SwingController on the swinging object whether leaving is allowed. If it is, the exit animation
 * plays and GoOut runs 1.35 s later to change to scene 2; otherwise swinging simply stops.
 */
using UnityEngine;

public class MonkeySwing : DefaultDetector {

    public GameObject monkeySwinging;
    public GameObject monkeyGoingOut;

    public GameObject exitPosition;

    bool swinging;
	
	// Use this for initialization
	void Start () {
        swinging = false;
        monkeySwinging.SetActive(false);
        monkeyGoingOut.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {

		// Input is read only while a character is in range and the inherited rightCurrentCharacter
		// flag is set.
		if(currentCharacterCollider != null && rightCurrentCharacter)
        {
            if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
            {
                if (swinging)
                {
                    
                    bool canGoOut = monkeySwinging.GetComponent<SwingController>().GoOut();
                    if (canGoOut)
                    {
                        monkeySwinging.SetActive(false);
                        transform.parent.GetComponent<SpriteRenderer>().enabled = true;
                        monkeyGoingOut.SetActive(true);
                        Invoke("GoOut", 1.35f);
                    }
                    else
                    {
                        Swinging(false);
                    }

                } else
                {
                    Swinging(true);
                }
            }
        }
	}

    private void Swinging(bool state)
    {
        swinging = state;

        monkeySwinging.SetActive(state);
        transform.parent.GetComponent<SpriteRenderer>().enabled = !state;
        GameObject.Find("Player Manager").SendMessage("MoveEnabled", !state);

        currentCharacterCollider.GetComponent<SpriteRenderer>().enabled = !state;

    }

    private void GoOut()
    {
        // The warning appears only on the first escape, because the State flag set below persists.
        if (!State.monkeyZoneFirstEscape)
        {
            ShowMessage("I have to keep myself far from the zookeepers...");
        }
        State.monkeyZoneFirstEscape = true;

        GameObject.Find("Player Manager").SendMessage("MoveEnabled", true);
        GameObject.Find("Game Manager").SendMessage("ChangeScene", 2);
    }

    private void ShowMessage(string message)
    {
        GameObject messagePanel = GameObject.Find("MessagePanel");
        messagePanel.GetComponent<MessagePanelController>().ShowMessage("MonkeyHead", message, 5f);
    }
}
