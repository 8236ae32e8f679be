/*
 * Handles the warehouse door. While the player stands next to it, an open door asks Game Manager
 * to change to warehouseLevel. A closed door shows a message once per visit.
 */
using UnityEngine;

public class WarehouseDoor : MonoBehaviour
{
    public int warehouseLevel;

    private bool nextToWarehouseDoor;
    bool messageShowed;

    // Use this for initialization
    void Start()
    {
        messageShowed = false;    
    }

    // Update is called once per frame
    void Update()
    {
        // This check repeats every frame for as long as the player is next to the door.
        if (nextToWarehouseDoor)
        {
            if (State.warehouseDoorOpen)
            {
                // RequireReceiver makes Unity log an error if Game Manager has no ChangeScene
                // method.
                GameObject.Find("Game Manager").SendMessage("ChangeScene", this.warehouseLevel, SendMessageOptions.RequireReceiver);
            }
            else if(messageShowed == false)
            {
                Debug.Log("This door is closed");
                GameObject panel = GameObject.Find("MessagePanel");
                string message = "This door is closed";
                panel.GetComponent<MessagePanelController>().ShowMessage("MonkeyHead", message, 2f);
                // This flag stops the message from being shown again each frame until the player
                // leaves the trigger.
                messageShowed = true;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
        {
             nextToWarehouseDoor = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
        {
            nextToWarehouseDoor = false;
            // Resetting the flag here lets the closed-door message show again the next time the
            // player comes back.
            messageShowed = false;
        }
    }
}
