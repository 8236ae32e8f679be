/*
 * Frees the snake by breaking its glass with the hammer and adds the snake to the player's group
 * under Player Manager. On later loads, Start replays the freed state by showing the broken glass
 * and destroying the parent object. Otherwise it sets rightCurrentCharacter so any character may
 * interact.
 */
using UnityEngine;

public class AddSnake : DefaultDetector
{
    public GameObject snakePrefab;
    public GameObject glass;
    public Sprite brokenGlass;

    // Use this for initialization
    void Start()
    {
        if (State.snakeAdded)
        {
            glass.GetComponent<SpriteRenderer>().sprite = brokenGlass;
            Destroy(transform.parent.gameObject);
        }
        else
        {
            rightCurrentCharacter = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (currentCharacterCollider != null)
        {
            if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
            {
                TryToAddSnake();
            }
        }
    }

    private void TryToAddSnake()
    {
        if (State.hammerTaken)
        {
            gameObject.GetComponent<AudioSource>().Play();
            glass.GetComponent<SpriteRenderer>().sprite = brokenGlass;

            GameObject snake = Instantiate(snakePrefab, currentCharacterCollider.transform.position, Quaternion.identity) as GameObject;
            snake.transform.parent = GameObject.Find("Player Manager").transform;
            snake.transform.localPosition = currentCharacterCollider.transform.localPosition;
            State.snakeAdded = true;

            // The parent's sprite and this collider are turned off at once so a second press
            // cannot spawn another snake. The actual destroy waits 1.5 s, which leaves the
            // AudioSource on this object time to play.
            transform.parent.gameObject.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            Invoke("DestroyParentObject", 1.5f);
        }
        else
        {
            string message = "I need something to break this glass";
            GameObject messagePanel = GameObject.Find("MessagePanel");
            messagePanel.GetComponent<MessagePanelController>().ShowMessage("MonkeyHead", message, 3f);
        }
        // Marked visited whether or not the glass broke.
        State.snakeVisited = true;
    }

    void DestroyParentObject()
    {
        Destroy(transform.parent.gameObject);
    }
}
