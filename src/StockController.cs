/*
 * Keeps the bag's item list and its UI rows in step: row i under contentPanel shows itemList[i],
 * so adding appends to both and reaching zero removes from both at the same index. Space toggles
 * the bag panel unless State.showingModalWindow is set. One instance survives scene loads, and
 * duplicates destroy themselves in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StockController : MonoBehaviour {

	public GameObject insideBag,contentPanel,itemUIPrefab;
	private List<ItemUI> itemList;
	private bool bagOpened;
	public static StockController stockControllerInstance;

	// Awake is always called before any Start functions
	void Awake()
	{
		if (stockControllerInstance != null) {
			DestroyImmediate (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			stockControllerInstance = this;
		}
	}

	// Use this for initialization
	void Start () {
		bagOpened = false;
		insideBag.SetActive (false);
		itemList = new List<ItemUI>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown ("space") && !State.showingModalWindow) {
			ChangeBagState (!bagOpened);
		}
	}

	public void ChangeBagState (bool state) {
		insideBag.SetActive (state);
		bagOpened = state;
	}

	public void AddItem(ItemUI item) {
		// IndexOf goes through ItemUI.Equals, so an item with the same name counts as already
		// present, whatever its icon or amount.
		int position = itemList.IndexOf (item);
		if (!bagOpened) {
			insideBag.SetActive (true);
		}
		if (position < 0) {
			// A new entry keeps the caller's ItemUI object and shows its given amount, which may
			// differ from one; a repeated item adds exactly one.
			itemList.Add (item);
			GameObject itemPanel = Instantiate (itemUIPrefab, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			itemPanel.transform.GetChild(0).GetComponent<Text>().text = item.GetName();
			itemPanel.transform.GetChild(1).GetComponent<Image>().sprite = item.GetIcon();
			itemPanel.transform.GetChild(2).GetComponent<Text>().text = item.GetAmmount().ToString();
			itemPanel.transform.SetParent (contentPanel.transform);
		} else {
			itemList [position].Add ();
			contentPanel.transform.GetChild (position).SendMessage ("SetAmmount", itemList [position].GetAmmount ());
		}
		if (!bagOpened) {
			insideBag.SetActive (false);
		}
	}

	public bool RemoveItem(ItemUI item) {
		int position = itemList.IndexOf (item);

		if (position >= 0) {
			itemList [position].Remove ();
			if (!bagOpened) {
				insideBag.SetActive (true);
			}
			contentPanel.transform.GetChild (position).SendMessage ("SetAmmount", itemList [position].GetAmmount ());
			if (!bagOpened) {
				insideBag.SetActive (false);
			}
			// An entry that reaches zero is dropped from the list and its row is destroyed, so
			// list positions and row positions still line up.
			if (itemList [position].GetAmmount () == 0) {
				itemList.RemoveAt (position);
				Destroy (contentPanel.transform.GetChild (position).gameObject);
			}
			return true;
		} else {
			
			return false;
		}
	}

	public bool HasItem(string itemName) {
		// A probe that has only the name is enough, because lookup compares names alone.
		ItemUI item = new ItemUI (itemName, null, 0);
		int position = itemList.IndexOf (item);
		if (position < 0) {
			return false;
		} else {
			return true;
		}
	}

	public void GetItemList(string askerName) {
		// The whole list is sent by message to the object named askerName, which needs a
		// SetItemList receiver.
		GameObject.Find (askerName).SendMessage ("SetItemList", itemList);
	}

}
