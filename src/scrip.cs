using UnityEngine;

public class scrip : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void OnClick()
    {
        Destroy(this);
    }
}
