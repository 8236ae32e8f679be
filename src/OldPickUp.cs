/*
 * Lets one specific character, named by neededCharacterName, pick up this box. When pickup is
 * enabled and no box is carried, a press moves the box under that named object and raises its
 * sorting order to 8. It also turns off all the box's colliders so it no longer reacts to
 * triggers, and disables character changes while the box is carried.
 */
using UnityEngine;

public class OldPickUp : MonoBehaviour {

    public string neededCharacterName;
    bool currentPlayerInZone;
    bool pickUpEnabled;

	// Use this for initialization
	void Start () {
        pickUpEnabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        if(pickUpEnabled && !State.bearHasABox)
        {
            if(Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
            {
                PickUpThis();
            }
        }
	}

    private void PickUpThis()
    {
            transform.parent = GameObject.Find(neededCharacterName).transform;
            GetComponent<SpriteRenderer>().sortingOrder = 8;

            Collider2D[] boxZoneCollider = GetComponents<Collider2D>();
            foreach (Collider2D c in boxZoneCollider)
                c.enabled = false;

            State.bearHasABox = true;
            GameObject.Find("Player Manager").SendMessage("ChangeEnabled", false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "CurrentPlayer")
        {
            currentPlayerInZone = true;
            if(other.name == neededCharacterName)
            {
                pickUpEnabled = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer")
        {
            currentPlayerInZone = false;
            pickUpEnabled = false;
        }        
    }

    public void CharacterChanged(Collider2D currentCharacterCollider)
    {
        // Any character change while pickup is enabled turns pickup off. Otherwise pickup turns on
        // only if a player is in the zone and the new character has the needed name.
        if (pickUpEnabled)
        {
            pickUpEnabled = false;
        }
        else if(currentPlayerInZone && currentCharacterCollider.name == neededCharacterName)
        {
            pickUpEnabled = true;
        }
    }
}
