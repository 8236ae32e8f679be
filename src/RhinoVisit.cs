/*
 * Shows a one-time hint when the player first enters this trigger. If the message panel is busy,
 * ShowMessage is retried every second until the panel is free. It then shows the message, sets
 * State.rhinoVisited and destroys this object, so later loads remove it at Start.
 */
using UnityEngine;

public class RhinoVisit : MonoBehaviour {

    public string message = "My friend Rhino could break the wall of the zoo. If I can free him...";

    private GameObject messagePanel;

    // Use this for initialization
    void Start () {
        if (State.rhinoVisited)
        {
            Destroy(this.gameObject);
        }

        // This needs an object named MessagePanel that carries a MessagePanelController.
        this.messagePanel = GameObject.Find("MessagePanel");    
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "CurrentPlayer")
        {
            if (this.messagePanel.GetComponent<MessagePanelController>().ShowingMessage())
            {
                // The first retry runs after 1 second, and then again every second after that.
                InvokeRepeating("ShowMessage", 1, 1);
            }
            else
            {
                this.ShowMessage();
            }
        }
    }

    void ShowMessage()
    {
        // Retries do nothing while another message is still showing.
        if (!this.messagePanel.GetComponent<MessagePanelController>().ShowingMessage())
        {
            this.messagePanel.GetComponent<MessagePanelController>().ShowMessage("MonkeyHead", this.message, 4f);
            State.rhinoVisited = true;
            // CancelInvoke stops every pending ShowMessage repeat, including any started by a
            // second trigger entry.
            CancelInvoke("ShowMessage");
            Destroy(this.gameObject);
        }
    }
}
