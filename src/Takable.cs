/*
 * Lets the player collect this object while inside its trigger by pressing E or left-clicking. It
 * builds an ItemUI from itemName, its sprite and ammount, sends it to Stock Manager through
 * AddItem, and destroys itself.
 */
using UnityEngine;

public class Takable : MonoBehaviour {

    public string itemName;
    bool canTake;
    /// <summary>
    /// This is the number of units added to the stock per pickup, 1 unless it is set in the
    /// Inspector.
    /// </summary>
    public int ammount = 1;

	// Update is called once per frame
	void Update () {

        if (this.canTake)
        {
            if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
            {
                this.Take();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
        {
            this.canTake = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
        {
            this.canTake = false;
        }
    }

    void Take()
    {
        ItemUI item = new ItemUI(itemName, GetComponent<SpriteRenderer>().sprite, ammount);
        // SendMessage by default requires a receiver, so if Stock Manager has no AddItem method
        // Unity logs an error.
        GameObject.Find("Stock Manager").SendMessage("AddItem", item);
        Destroy(this.gameObject);
    }
}
