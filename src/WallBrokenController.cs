/*
 * On scene start after the rhino has been freed, shows the wall already broken. It swaps the
 * sprite, disables the box collider and activates the first child.
 */
using UnityEngine;

public class WallBrokenController : MonoBehaviour
{
    public Sprite wallBroken;

    // Use this for initialization
    void Start()
    {
        if (State.rhinoFreed)
        {
            this.GetComponent<SpriteRenderer>().sprite = this.wallBroken;
            this.GetComponent<BoxCollider2D>().enabled = false;
            this.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
