/*
 * Writes an item's name, icon and count into the first three children of its panel, which must be
 * a Text, an Image and a Text in that order.
 */
using UnityEngine;
using UnityEngine.UI;


public class ItemUIController : MonoBehaviour {

	public ItemUIController () {

	}

	public void SetName(string itemName) {
		transform.GetChild(0).GetComponent<Text>().text = itemName;
	}

	public void SetIcon(Sprite icon) {
		transform.GetChild(1).GetComponent<Image>().sprite = icon;
	}

	public void SetAmmount(int ammount) {
		transform.GetChild(2).GetComponent<Text>().text = ammount.ToString();
	}
}
