/*
 * Plays the rhino's escape and the wall breaking. Victory.Exit reaches Escape by messaging the
 * object named Rhino, and Escape starts the Animator and the footstep sound. BreakWall swaps the
 * wall sprite, turns off its collider, plays its sound and activates its first child. AnimationEnd
 * stops the footsteps and hides the rhino. When the rhino is already free at Start, the object
 * removes itself.
 */
using UnityEngine;

public class RhinoEscapeEvent : MonoBehaviour {

    public GameObject wall;
    public Sprite brokenWall;

    private Animator animator;
    private AudioSource rhinoSteps;

    // Use this for initialization
    void Start () {
        if (State.rhinoFreed)
        {
            Destroy(this.gameObject);
        }

        this.animator = this.GetComponent<Animator>();
        this.rhinoSteps = this.GetComponent<AudioSource>();
        // Destroy above is deferred, so this line still runs and sets the child to match
        // rhinoFreed.
        this.wall.transform.GetChild(0).gameObject.SetActive(State.rhinoFreed);
    }

    public void Escape()
    {
        this.animator.enabled = true;
        this.rhinoSteps.Play();
    }

    public void ChangeRhinoOrder()
    {
        // Order 3 puts the rhino below objects with higher sorting orders, such as carried items
        // at 8.
        this.GetComponent<SpriteRenderer>().sortingOrder = 3;
    }

    public void BreakWall()
    {
        this.wall.GetComponent<AudioSource>().Play();
        this.wall.GetComponent<SpriteRenderer>().sprite = this.brokenWall;
        this.wall.GetComponent<BoxCollider2D>().enabled = false;
        // This matches the broken state that WallBrokenController sets up at Start on later loads.
        this.wall.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void AnimationEnd()
    {
        this.rhinoSteps.Stop();
        this.GetComponent<SpriteRenderer>().enabled = false;
    }
}
