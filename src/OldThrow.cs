/*
 * Counts thrown boxes toward freeing the rhino. It shows its sprite only while State.bearHasABox
 * is set and throws when the player is inside the trigger and presses E or clicks. Each throw
 * destroys the object named SimpleBox(Clone) and lowers a local counter. At zero it sets
 * State.rhinoFreed and removes itself.
 */
using UnityEngine;

public class OldThrow : MonoBehaviour
{

    private bool canThrow;

    /// <summary>
    /// This count lives on the instance, so it starts again at 5 every time the object is created.
    /// </summary>
    private int neededBoxes = 5;

    // Use this for initialization
    void Start()
    {
        if(State.rhinoFreed)
        {
            // Once the rhino is free this object removes itself in every later load of the scene.
            Destroy(this.gameObject);
        }

        this.canThrow = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (State.bearHasABox)
        {
            this.GetComponent<SpriteRenderer>().enabled = true;
            
            if (this.canThrow)
            {
                if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
                {
                    this.ThrowBox();
                }
            }
        }
        else
        {
            this.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    void ThrowBox()
    {
        GameObject box = GameObject.Find("SimpleBox(Clone)");
        Destroy(box);

        State.bearHasABox = false;

        this.neededBoxes--;

        Debug.Log("Needed boxes: " + this.neededBoxes);

        // Example: starting from 5, the fifth throw brings the count to 0 and frees the rhino.
        if (this.neededBoxes == 0)
        {
            State.rhinoFreed = true;
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
        {
            this.canThrow = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
        {
            this.canThrow = false;
        }
    }
}
