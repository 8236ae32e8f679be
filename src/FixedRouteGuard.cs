/*
 * Handles a patrolling keeper's reactions to the player: turning its flashlight, chasing, and
 * being hypnotised by the snake. It shares the GameObject with the route walker, which it pauses
 * and resumes through the WalkEnabled message and which in turn calls UpdateFlashlightRotation.
 * Chase lunges at the player unless the snake is in the group. In that case the keeper is
 * hypnotised for hypnosisStateDuration seconds and lunges afterwards only if the player has not
 * left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FixedRouteGuard : MonoBehaviour {
    public GameObject flashlight;
    public GameObject countdownPrefab;
    public float hypnosisStateDuration;
    public float chasingSpeed;

    private GameObject canvasCountdown;
    private float countdown;
    private bool hypnotized;
    private Collider2D playerCollider;
    private bool playerFar;

    // Use this for initialization
    void Start () {
        playerFar = true;
        hypnotized = false;
        countdown = hypnosisStateDuration;
    }

    public void CharacterChanged(Collider2D target)
    {
        playerCollider = target;
    }

    private void UpdateFlashlightRotation(Vector3 direction)
    {
        // Facing down adds 180 plus x times 45, facing up subtracts x times 45, and facing
        // sideways subtracts x times 90. For example, (1, 0) gives -90 and (0.6, -0.8) gives 207.
        float angle = 0;
        if (direction.y < -0.5)
        {
            angle += 180;
            angle += direction.x * 45;
        }

        if (direction.y > 0.5)
        {
            angle -= direction.x * 45;
        }

        if (direction.y >= -0.5 && direction.y <= 0.5)
        {
            angle -= direction.x * 90;
        }

        flashlight.transform.eulerAngles = new Vector3(0, 0, angle);

    }

    public void Chase(Collider2D playerCollider)
    {
        playerFar = false;
        this.playerCollider = playerCollider;
        SendMessage("WalkEnabled", false);
        if (State.snakeAdded)
        {
            if (!State.bearZoneKeyTaken)
            {
                string message = "I'll distract him with my hypnosis. GET THE KEY!";
                GameObject messagePanel = GameObject.Find("MessagePanel");
                messagePanel.GetComponent<MessagePanelController>().ShowMessage("SnakeHead", message, 2f);
            }
            
            if (!hypnotized)
            {
                HypnosisState();
            }
        }
        else
        {
            StartCoroutine(MoveToPlayer());
        }
        
    }

    public void DontChase()
    {
        SendMessage("WalkEnabled", true);

        playerFar = true;
    }

    IEnumerator MoveToPlayer()
    {
        float step = 0;
        // Each frame, the allowed distance grows by deltaTime times chasingSpeed. With
        // chasingSpeed 2 at 60 fps, the lunge lasts about 30 frames, then walking resumes.
        while(step < 1)
        {
            transform.position = Vector3.MoveTowards(transform.position, playerCollider.transform.position, step);
            step += Time.deltaTime * chasingSpeed;
            yield return null;
        }
        SendMessage("WalkEnabled", true);
    }

    public void HypnosisState()
    {
        hypnotized = true;

        transform.GetChild(0).GetComponent<Collider2D>().enabled = false; // We turn off the Zookeeper collider

        GameObject myCanvas = GameObject.Find("Canvas");
        canvasCountdown = Instantiate(countdownPrefab, GameObject.Find("CountdownZone").transform.position, Quaternion.identity) as GameObject;
        canvasCountdown.transform.parent = myCanvas.transform;

        // Countdown runs immediately and then once per second.
        InvokeRepeating("Countdown", 0, 1);
    }

    private void Countdown()
    {
        canvasCountdown.GetComponent<Text>().text = countdown.ToString();
        countdown--;
        // With hypnosisStateDuration 3, the text shows 3, 2 and 1, and the third tick ends
        // hypnosis and resets the counter for next time. CancelInvoke stops every pending invoke
        // on this component.
        if (countdown <= 0)
        {
            countdown = hypnosisStateDuration;
            Destroy(canvasCountdown.gameObject);
            transform.GetChild(0).GetComponent<Collider2D>().enabled = true;
            hypnotized = false;
            if (!playerFar)
            {
                StartCoroutine(MoveToPlayer());
            }
            CancelInvoke();
        }
    }

}
