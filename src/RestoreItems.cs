/*
 * At scene start, makes a new copy of every stored pickupable item from its prefab at its saved
 * position, with no rotation, and places each copy under this object.
 */
using UnityEngine;

public class RestoreItems : MonoBehaviour {

	// Use this for initialization
	void Start () {
        foreach(PickupableItem item in State.pickupableItems)
        {
            GameObject newItem = Instantiate(item.GetPrefab(), item.GetPosition(), Quaternion.identity) as GameObject;
            newItem.transform.SetParent(this.transform);
        }
    }
}
