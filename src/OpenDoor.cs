/*
 * Opens the warehouse door when a CurrentPlayer-tagged character is in this trigger and presses
 * the key. OpenState swaps the shadow sprite, activates the door zone and its first child, records
 * the open door in State and destroys this object. On later loads Start calls it directly, or
 * hides the door zone while the door is still shut.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour {

    public GameObject doorZone;
    public GameObject warehouseShadow;
    public Sprite openedDoorShadow;

    bool canOpen;

    // Use this for initialization
    void Start () {
		if(State.warehouseDoorOpen)
        {
            OpenState();
        } else
        {
            doorZone.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
		if(canOpen)
        {
            if(Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
            {
                Open();
            }
        }
	}

    private void Open()
    {
        OpenState();
    }

    private void OpenState()
    {
        warehouseShadow.GetComponent<SpriteRenderer>().sprite = openedDoorShadow;
        doorZone.SetActive(true);
        doorZone.transform.GetChild(0).gameObject.SetActive(true);
        State.warehouseDoorOpen = true;
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
            canOpen = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
            canOpen = false;
    }
}
