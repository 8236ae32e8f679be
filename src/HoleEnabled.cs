/*
 * Shows the hole once the wall is broken and lets the right character go through it into the
 * warehouse scene.
 */
using UnityEngine;

public class HoleEnabled : DefaultDetector {

    public GameObject warehouseDoor;
    public Sprite doorSprite;
    public int warehouseLevel;

    // Use this for initialization
    void Start () {
        if (State.wallBroken)
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }
    }
	
	// Update is called once per frame
	void Update () {
		if(State.wallBroken && currentCharacterCollider != null && rightCurrentCharacter)
        {
            if(Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0)){
                // Every Player-tagged sprite under the current character's parent is hidden, and
                // character changes are disabled before the scene change.
                Transform[] children = currentCharacterCollider.transform.parent.GetComponentsInChildren<Transform>();

                foreach(Transform c in children)
                {
                    if (c.tag == "Player")
                    {
                        c.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }

                GameObject.Find("Player Manager").SendMessage("ChangeEnabled", false);
                // RequireReceiver makes Unity log an error if Game Manager has no ChangeScene
                // method.
                GameObject.Find("Game Manager").SendMessage("ChangeScene", warehouseLevel, SendMessageOptions.RequireReceiver);
            }
        }
	}

    public void BreakWall()
    {
        GetComponent<SpriteRenderer>().enabled = true;
    }
}
