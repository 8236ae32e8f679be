/*
 * Hands out and takes back boxes at the opened warehouse door. In range, a press takes a new box
 * when none is carried and otherwise destroys the carried one. Out of range, a press drops the
 * carried box. Carrying a box disables character changes until it is dropped or returned.
 */
using UnityEngine;

public class OldWarehouseDoor : DefaultDetector {

    public GameObject boxPrefab;

    GameObject box;

    // Update is called once per frame
    void Update () {
		if(Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
        {
            if(currentCharacterCollider != null && rightCurrentCharacter)
            {
                if (State.warehouseDoorOpen)
                {
                    if (!State.bearHasABox)
                    {
                        TakeBox();
                    } else
                    {
                        SaveBox();
                    }
                }
            } else if(State.bearHasABox)
            {
                DropBox();
            }
        }
	}

    private void TakeBox()
    {
        State.bearHasABox = true;
        GameObject.Find("Player Manager").SendMessage("ChangeEnabled", false);
        box = Instantiate(boxPrefab, currentCharacterCollider.transform.position, Quaternion.identity) as GameObject;
        box.transform.parent = currentCharacterCollider.transform;
    }

    private void DropBox()
    {
        State.bearHasABox = false;
        // The box moves from under the character to under the character's grandparent: for
        // character C under P under G, it ends up beside P, with sorting order 4 and its colliders
        // on again.
        box.transform.parent = box.transform.parent.transform.parent.transform.parent;
        box.GetComponent<SpriteRenderer>().sortingOrder = 4;
        Collider2D[] boxZoneCollider = box.GetComponents<Collider2D>();
        foreach (Collider2D c in boxZoneCollider)
            c.enabled = true;

        GameObject.Find("Player Manager").SendMessage("ChangeEnabled", true);
    }

    private void SaveBox()
    {
        State.bearHasABox = false;
        Destroy(box);
        GameObject.Find("Player Manager").SendMessage("ChangeEnabled", true);
    }
}
