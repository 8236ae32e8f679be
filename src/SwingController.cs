/*
 * Stores whether the swinging monkey may leave. CanGoOut and CantGoOut set the flag and GoOut
 * reports it; it starts false.
 */
using UnityEngine;

public class SwingController : MonoBehaviour {

    bool canGoOut;

    // Use this for initialization
    void Start () {
        canGoOut = false;		
	}
	
	
    public void CanGoOut()
    {
        canGoOut = true;
    }

    public void CantGoOut()
    {
        canGoOut = false;
    }

    public bool GoOut()
    {
        return canGoOut;
    }

}
