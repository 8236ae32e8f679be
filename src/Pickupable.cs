/*
 * Lets one named character carry this object and put it down again, and keeps track of the scene
 * index the object belongs to. The trigger callbacks arm the interaction, and Update toggles
 * PickUp and Drop on E or a left click. Both of those change parent, colliders, sorting order and
 * State.bearHasABox, and they message Player Manager. NewScene, called from elsewhere, either
 * moves a carried item to the new level or shows or hides a resting item depending on whether its
 * level matches.
 */
using UnityEngine;

public class Pickupable : MonoBehaviour
{
    public string neededCharacterName;

    private Collider2D neededCharatcerCollider;
    private bool pickUpEnabled;
    private bool pickedUp;
    private int level;
    private int pickupableItemsIndex;

    // Use this for initialization
    void Start()
    {
        // The item starts out belonging to the scene it was first loaded in.
        this.level = Application.loadedLevel;
        this.neededCharatcerCollider = null;
        this.pickUpEnabled = false;
        this.pickedUp = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.pickUpEnabled)
        {
            if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
            {
                if (this.pickedUp)
                {
                    this.Drop();
                }
                else
                {
                    this.PickUp();
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
        {
            if (other.name == this.neededCharacterName)
            {
                this.pickUpEnabled = true;
                this.neededCharatcerCollider = other;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
        {
            if (other.name == this.neededCharacterName)
            {
                this.neededCharatcerCollider = null;
                this.pickUpEnabled = false;
            }
        }
    }

    void PickUp()
    {
        // Needs the collider stored by OnTriggerEnter2D, which is only present while pickUpEnabled
        // is true.
        this.transform.parent = this.neededCharatcerCollider.transform;

        this.ActiveColliders(false);

        this.GetComponent<SpriteRenderer>().sortingOrder = 8;

        this.pickedUp = true;
        State.bearHasABox = true;

        // Sends ChangeEnabled false to Player Manager, and Drop sends true. RestoreAllCharacters
        // skips its own true call while bearHasABox is set, so the two stay in step.
        GameObject.Find("Player Manager").SendMessage("ChangeEnabled", false);
    }

    public void Drop()
    {
        // The dropped item is placed under the object named Boxes, which must exist in the current
        // scene.
        GameObject boxes = GameObject.Find("Boxes");
        this.transform.parent = boxes.transform;

        this.ActiveColliders(true);

        this.GetComponent<SpriteRenderer>().sortingOrder = 4;

        this.pickedUp = false;
        State.bearHasABox = false;

        GameObject.Find("Player Manager").SendMessage("ChangeEnabled", true);
    }

    /// <summary>
    /// Example: an item carried from level 2 into level 3 gets level 3. An item left in level 2 is
    /// hidden with colliders off when NewScene(3) runs, and it is shown again on NewScene(2).
    /// </summary>
    public void NewScene(int level)
    {
        if (this.pickedUp)
        {
            this.level = level;
        }
        else if (this.level == level)
        {
            this.GetComponent<SpriteRenderer>().enabled = true;
            this.ActiveColliders(true);
        }
        else
        {
            this.GetComponent<SpriteRenderer>().enabled = false;
            this.ActiveColliders(false);
        }
    }

    /// <summary>
    /// This only touches Collider2D components on this object, not on its children.
    /// </summary>
    void ActiveColliders(bool active)
    {
        Collider2D[] colliders = this.GetComponents<Collider2D>();
        foreach(Collider2D collider in colliders)
        {
            collider.enabled = active;
        }
    }
}
