/*
 * Opens the bear's enclosure with the key and adds the bear to the player's group under Player
 * Manager. When the right character is in range, a press opens the door if the key is held and the
 * bear is not yet freed; otherwise it shows a hint from the monkey. State records both the bear
 * and the visit, so later loads skip this detector.
 */
using UnityEngine;

public class BearZoneDoor : DefaultDetector {

    public GameObject bearPrefab;
    public GameObject door;
    public GameObject doorShadow;
    public Sprite openedDoor;
    public Sprite openedDoorShadow;

    bool hasBearZoneKey;

	// Use this for initialization
	void Start () {
        if (State.bearAdded)
            Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(currentCharacterCollider != null && rightCurrentCharacter)
        {
            if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
            {
                if (State.bearZoneKeyTaken && !State.bearAdded)
                {
                    door.GetComponent<SpriteRenderer>().sprite = openedDoor;
                    doorShadow.GetComponent<SpriteRenderer>().sprite = openedDoorShadow;
                    GameObject bear = Instantiate(bearPrefab, currentCharacterCollider.transform.position, Quaternion.identity) as GameObject;
                    bear.transform.parent = GameObject.Find("Player Manager").transform;
                    State.bearAdded = true;
                    // Destroy takes effect at the end of the frame, so the visit flag below is
                    // still set on this press.
                    Destroy(gameObject);
                }
                else
                {
                    string message = "I need the key... I think a zookeeper has it next here.";
                    GameObject messagePanel = GameObject.Find("MessagePanel");
                    messagePanel.GetComponent<MessagePanelController>().ShowMessage("MonkeyHead", message, 3f);
                }
                State.bearVisited = true;
            }
        }
	}
}
