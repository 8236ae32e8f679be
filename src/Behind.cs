/*
 * Pushes sprites that enter this trigger behind this object by setting their sorting order one
 * below its own, and restores their earlier order when they leave. The list carries each entering
 * object's name and previous sorting order from the enter callback to the exit callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class Behind : MonoBehaviour
{
	private List<Orderable> orderables;
	private int thisObjectOrderInLayer;

	
	void Start () 
	{
		orderables = new List<Orderable>();
		thisObjectOrderInLayer = this.GetComponent<SpriteRenderer>().sortingOrder;
		
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag != "Adornment" && other.tag != "Environment"){
			Orderable orderableToAdd = new Orderable(other.name,other.GetComponent<SpriteRenderer>().sortingOrder);
		
			orderables.Add(orderableToAdd);
			other.GetComponent<SpriteRenderer>().sortingOrder = thisObjectOrderInLayer - 1;
		}
	}
	
	void OnTriggerExit2D(Collider2D other){
		if(other.tag != "Adornment" && other.tag != "Environment"){
			Orderable orderableToRemove = new Orderable(other.name,other.GetComponent<SpriteRenderer>().sortingOrder);
			

			int index = orderables.IndexOf(orderableToRemove); 
			
			// Restores the order recorded on entry, not the lowered one read just above.
			other.GetComponent<SpriteRenderer>().sortingOrder = orderables[index].GetOrder();
			
			orderables.RemoveAt(index);
		}
	}

}
