/*
 * Lets the right character pick up the bear zone key and puts it into the stock as a BearKey
 * ItemUI that uses this object's sprite. The object is hidden and its collider disabled at once,
 * then destroyed 1.5 s later. Start removes it outright once State shows the key taken.
 */
using UnityEngine;

public class TakeObject : DefaultDetector {

	// Use this for initialization
	void Start () {
        if (State.bearZoneKeyTaken)
        {
            Destroy(gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {
		if(currentCharacterCollider != null && rightCurrentCharacter)
        {
            if(Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0) )
            {
                Take();
                GetComponent<SpriteRenderer>().enabled = false;
                GetComponent<CircleCollider2D>().enabled = false;
                Invoke("DestroyThisObject", 1.5f);
            }
        }
	}

    private void Take()
    {
        Debug.Log("Key taken");
        gameObject.GetComponent<AudioSource>().Play();

        ItemUI key = new ItemUI("BearKey", GetComponent<SpriteRenderer>().sprite, 1);
        GameObject.Find("Stock Manager").SendMessage("AddItem", key);

        State.bearZoneKeyTaken = true;
    }

    private void DestroyThisObject()
    {
        Destroy(gameObject);
    }
}
