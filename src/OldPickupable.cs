/*
 * Keeps a carried object in the shared State.pickupableItems list so it can follow the player
 * between scenes. Start looks itself up in that list and then does one of three things: it adds a
 * new entry, moves to the saved position, or removes itself when the entry belongs to another
 * scene. The trigger callbacks arm pickup only for the named character, and Update toggles between
 * PickUp and Drop on E or a left click. NewScene writes the new scene index into the entry while
 * the object is carried.
 */
using UnityEngine;

public class OldPickupable : MonoBehaviour
{
    public string neededCharacterName;

    private Collider2D neededCharatcerCollider;
    private bool pickUpEnabled;
    private bool pickedUp;
    private int level;

    /// <summary>
    /// Position of this object's entry in State.pickupableItems, which NewScene uses to update the
    /// stored level.
    /// </summary>
    private int pickupableItemsIndex;

    // Use this for initialization
    void Start()
    {
        int currentLevel = Application.loadedLevel;

        PickupableItem item = new PickupableItem(this.name, this.transform.position, this.gameObject, currentLevel);
        // FindIndex returns the first stored entry for which the new item's Equals is true, or -1
        // when there is none.
        this.pickupableItemsIndex = State.pickupableItems.FindIndex(item.Equals);

        if (this.pickupableItemsIndex == -1)
        {
            Debug.Log(this.name + ": I'm not added at State");
            State.pickupableItems.Add(item);
            // Records where the new entry went so that NewScene can reach it later.
            this.pickupableItemsIndex = State.pickupableItems.IndexOf(item);
        }
        else
        {
            if(State.pickupableItems[this.pickupableItemsIndex].GetLevel() == currentLevel)
            {
                Debug.Log(this.name + ": I'm added at State and I'm in the correct level");
                this.transform.position = State.pickupableItems[this.pickupableItemsIndex].GetPosition();
            }
            else
            {
                Debug.Log(this.name + ": I'm added at State but this is the incorrect level");
                // Destroy takes effect at the end of the frame, so the field setup below still
                // runs on this doomed object.
                Destroy(this.gameObject);
            }
        }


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
        if(other.tag == "CurrentPlayer")
        {
            // Both tests must pass: the object has to be the player and also the character named
            // in neededCharacterName.
            if(other.name == this.neededCharacterName)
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
        // Needs neededCharatcerCollider to be set, which is only the case while pickUpEnabled is
        // true, and Update checks that before calling here.
        this.transform.parent = this.neededCharatcerCollider.transform;

        Collider2D[] colliders = this.GetComponents<Collider2D>();
        foreach(Collider2D collider in colliders)
        {
            collider.enabled = false;
        }

        // Sorting order 8 draws the carried object above the character, and Drop puts it back to
        // 4.
        this.GetComponent<SpriteRenderer>().sortingOrder = 8;

        this.pickedUp = true;
        State.bearHasABox = true;
    }

    void Drop()
    {
        // Requires an active object named Environment in the scene, because GameObject.Find
        // returns null otherwise.
        GameObject parentGameObject = GameObject.Find("Environment");
        this.transform.parent = parentGameObject.transform;

        Collider2D[] colliders = this.GetComponents<Collider2D>();
        foreach (Collider2D collider in colliders)
        {
            collider.enabled = true;
        }

        this.GetComponent<SpriteRenderer>().sortingOrder = 4;

        this.pickedUp = false;
        State.bearHasABox = false;
    }

    public void NewScene(int level)
    {
        // Only a carried object takes the new level. An entry left on the ground keeps its old
        // level, so Start in the next scene destroys that copy.
        if(this.pickedUp)
        {
            State.pickupableItems[this.pickupableItemsIndex].SetLevel(level);
        }
    }
}
