using UnityEngine;

public class PickupableItemsSave : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Debug.Log("ITEMS IN STATE: ");
        foreach(PickupableItem item in State.pickupableItems)
        {
            Debug.Log(item.GetName());
        }
        Debug.Log("-- END --");
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
