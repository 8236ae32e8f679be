/*
 * Marks the exit. Its sprite shows once the rhino is free. Exit is sent by ThrowZone and makes
 * Rhino escape, and entering the trigger after that tells Game Manager to Win.
 */
using UnityEngine;

public class Victory : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (State.rhinoFreed)
        {
            this.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    public void Exit()
    {
        GameObject rhino = GameObject.Find("Rhino");
        // The object named Rhino carries RhinoEscapeEvent, whose Escape starts the animation and
        // the footstep sound.
        rhino.SendMessage("Escape");
        this.GetComponent<SpriteRenderer>().enabled = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Entering before the rhino is free does nothing.
        if(other.tag == "CurrentPlayer" && State.rhinoFreed)
        {
            GameObject.Find("Game Manager").SendMessage("Win");
        }
    }
}
