/*
 * Collects thrown boxes until the rhino is freed. Start lights one marker child of throwZone for
 * each box already counted in State.boxesThrown. The zone's sprite is visible only while the bear
 * carries a box. When the carrying player enters, each child whose name starts with Box is
 * destroyed and counted. At five it frees the rhino and tells VICTORY to exit.
 */
using UnityEngine;

public class ThrowZone : MonoBehaviour
{
    public GameObject throwZone;

    private int neededBoxes = 5;

    // Use this for initialization
    void Start()
    {
        if (State.rhinoFreed)
        {
            Destroy(this.gameObject);
        }

        // This restores the markers after a scene reload. Example: with 2 boxes thrown, children 0
        // and 1 are lit again.
        for (int i = 0; i < State.boxesThrown; i++)
        {
            this.throwZone.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (State.bearHasABox)
        {
            this.GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            this.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CurrentPlayer" && State.bearHasABox)
        {
            // GetComponentsInChildren also returns the player's own Transform, so the root is
            // checked as well.
            Transform[] children = other.GetComponentsInChildren<Transform>();
            foreach(Transform child in children)
            {
                if(child.name.Substring(0, 3) == "Box")
                {
                    this.ThrowBox(child.gameObject);
                }
            }
        }
    }

    void ThrowBox(GameObject box)
    {
        Destroy(box);

        State.bearHasABox = false;

        // The count before the increment picks the marker. Example: with 2 thrown, child 2 is lit
        // and the count becomes 3. throwZone needs at least 5 children.
        this.throwZone.transform.GetChild(State.boxesThrown).GetComponent<SpriteRenderer>().enabled = true;
        State.boxesThrown++;
        // When the fifth box is thrown, the count equals neededBoxes and the escape starts.
        if (this.neededBoxes == State.boxesThrown)
        {
            State.rhinoFreed = true;
            GameObject.Find("VICTORY").SendMessage("Exit");
            Destroy(this.gameObject);
        }
    }
}
