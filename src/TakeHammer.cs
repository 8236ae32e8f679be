/*
 * Lets a character standing in this trigger take the hammer from the toolbox. Entering and leaving
 * the trigger with the CurrentPlayer tag toggles canTake. A press then adds a Hammer ItemUI to
 * Stock Manager, swaps in the empty-toolbox sprite, destroys the first child and records the
 * pickup in State, which Start replays on later loads.
 */
using UnityEngine;

public class TakeHammer : MonoBehaviour {

    public Sprite hammer;
    public Sprite toolboxWithOutHammer;

    bool canTake;
    /// <summary>
    /// Local copy of the State flag that stops Update from taking the hammer twice.
    /// </summary>
    bool hammerTaken;

    // Use this for initialization
    void Start () {
        
        if (State.hammerTaken)
        {
            hammerTaken = true;
            GetComponent<SpriteRenderer>().sprite = toolboxWithOutHammer;

            Destroy(transform.GetChild(0).gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {
		if(canTake && !hammerTaken)
        {
            if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
            {
                Take();
            }
        }
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
            canTake = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "CurrentPlayer")
            canTake = false;
    }

    private void Take()
    {
        gameObject.GetComponent<AudioSource>().Play();

        ItemUI hammerUI = new ItemUI("Hammer", hammer, 1);
        GameObject.Find("Stock Manager").SendMessage("AddItem", hammerUI);

        GetComponent<SpriteRenderer>().sprite = toolboxWithOutHammer;
        Destroy(transform.GetChild(0).gameObject);
        State.hammerTaken = true;
        hammerTaken = true;
    }

}
